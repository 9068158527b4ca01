/*
 * Holds the player's seed and bomb counts, their caps and whether the triple shot is unlocked. The
 * Add methods clamp to the cap, while the Set methods store any value unchecked.
 */
using UnityEngine;

/// <summary>
/// Seeds, bombs and the triple shot. Adding never passes the maximum.
/// </summary>
public class Control_Inventory : MonoBehaviour
{
    public int maxSeeds = 20;
    public int maxBombs = 8;
    private int seeds = 0;
    private int bombs = 0;
    private bool tripleShot = false;

    public int GetAmmo()
    {
        return seeds;
    }

    public void SetAmmo(int a)
    {
        seeds = a;
    }

    public void AddAmmo(int a)
    {
        // Overflow is dropped: with 18 seeds and maxSeeds 20, AddAmmo(5) gives min(23, 20) = 20.
        seeds = Mathf.Min(seeds + a, maxSeeds);
    }

    public void MinusAmmo()
    {
        // Floors at zero, so spending a seed with none left still leaves 0.
        seeds = Mathf.Max(seeds - 1, 0);
    }

    public int GetBombs()
    {
        return bombs;
    }

    public void SetBombs(int b)
    {
        bombs = b;
    }

    public void AddBombs(int b)
    {
        bombs = Mathf.Min(bombs + b, maxBombs);
    }

    public void SetMaxSeeds(int m)
    {
        // Lowering the cap leaves a larger count in place until the next AddAmmo clamps it down.
        maxSeeds = m;
    }

    public void SetMaxBombs(int m)
    {
        maxBombs = m;
    }

    public bool CheckTriple()
    {
        return tripleShot;
    }

    public void TripleReceived()
    {
        tripleShot = true;
    }
}
