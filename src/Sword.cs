/*
 * Runs a three-swing sword combo through the parent animator: Start_Swing marks the player busy
 * and sets isSwordChop, and Update queues the second or third swing when attack is pressed during
 * the previous one. Each End_Swing method clears the flags and releases the player only when no
 * further swing is queued. isDangerOn and isDangerOff bracket the window in which the blade
 * collider deals damage.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class Sword : MonoBehaviour
{

    private Keyboard keyboard;
    private Gamepad gamepad;
    public Control_Player controller;
    public Animator anim;
    private CapsuleCollider col;
    private Control_Actions actionButton;

    public int dam = 2;
    bool swinging;
    private List<Entity_Enemy> hits = new List<Entity_Enemy>();//[Required] freezes when striking enemies with multiple colliders

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponentInParent<Animator>();
        controller = GetComponentInParent<Control_Player>();
        col = GetComponent<CapsuleCollider>();
        actionButton = GetComponentInParent<Control_Actions>();

        keyboard = Keyboard.current;
        gamepad = Gamepad.current;
    }

    // Update is called once per frame
    void Update()
    {
        if ( gamepad != null) {
            // Pressing attack while the first swing is active queues the second.
            if ( anim.GetBool("isSwordChop") && (keyboard.numpad1Key.wasPressedThisFrame || gamepad.buttonEast.wasPressedThisFrame)) {
            anim.SetBool("isSwordTwo", true);
            }
            // With the first swing over but the second still flagged, that is during the second
            // swing, a press queues the third.
            if ( !anim.GetBool("isSwordChop") && anim.GetBool("isSwordTwo") && (keyboard.numpad1Key.wasPressedThisFrame || gamepad.buttonEast.wasPressedThisFrame)) {
                anim.SetBool("isSwordThree", true);
            }
        } else {
            if ( anim.GetBool("isSwordChop") && keyboard.numpad1Key.wasPressedThisFrame) {
            anim.SetBool("isSwordTwo", true);
            }
            if ( !anim.GetBool("isSwordChop") && anim.GetBool("isSwordTwo") && keyboard.numpad1Key.wasPressedThisFrame) {
                anim.SetBool("isSwordThree", true);
            }
        }
    }

    public void Start_Swing() {
        swinging = true;
        controller.SetBusy(true);
        anim.SetBool("isSwordChop", true);
    }
    
    public void End_SwingOne() {
        isDangerOff();
        swinging = false;
        anim.SetBool("isSwordChop", false);
        // If a second swing was queued, the player stays busy into it.
        if ( !anim.GetBool("isSwordTwo") ) {
            controller.SetBusy(false);
        }
    }
    
    public void End_SwingTwo() {
        isDangerOff();
        swinging = false;
        anim.SetBool("isSwordChop", false);
        anim.SetBool("isSwordTwo", false);
        if ( !anim.GetBool("isSwordThree") ) {
            controller.SetBusy(false);
        }
    }
    
    public void End_SwingThree() {
        isDangerOff();
        swinging = false;
        anim.SetBool("isSwordChop", false);
        anim.SetBool("isSwordTwo", false);
        anim.SetBool("isSwordThree", false);
        controller.SetBusy(false);
    }
    
    /// <summary>
    /// Enables the blade collider and plays the player's swing sound; damage can only happen
    /// between this call and isDangerOff.
    /// </summary>
    public void isDangerOn() {
        col.enabled = true;
        controller.a1.Play();
    }
    
    public void isDangerOff() {
        col.enabled = false;
        // Clearing the list lets the next swing damage the same enemies again.
        hits.Clear();
    }

    void OnTriggerEnter(Collider other) {
        if ( other.GetComponent<BlockerShield>() ) {
            // Touching a blocker's shield switches the blade off for the rest of this swing, so
            // nothing behind it is hit.
            col.enabled = false;
        } else if ( other.GetComponent<IgnoreCollision>() == false && other.gameObject.GetComponentInParent<DekuScrub>() == false && other.GetComponent<BreakWhenThrown>() == false ) {
            
            // Checks the collider itself first, then its parents; either way each enemy takes dam
            // at most once per swing, however many of its colliders the blade touches.
            if ( other.GetComponent<Entity_Enemy>()) {
                Entity_Enemy e = other.GetComponent<Entity_Enemy>();

                if ( hits.Contains(e) ) {
                    return;
                } else {
                    hits.Add(e);
                    e.Damaged(dam);
                }
            } else if ( other.GetComponentInParent<Entity_Enemy>() ) {
                Entity_Enemy ep = other.GetComponentInParent<Entity_Enemy>();
                
                if ( hits.Contains(ep) ) {
                    return;
                } else {
                    hits.Add(ep);
                    ep.Damaged(dam);
                }
            }
        } else if ( other.GetComponent<BreakWhenThrown>() ) {
            other.GetComponent<BreakWhenThrown>().Break();
        }
    }
}
