/*
 * Moves a character vertically each frame with gravity, jumping and landing on colliders in the
 * "platform" layer. Update records the jump press and lets ApplyGravity and ApplyJumping set
 * verticalSpeed. It then moves the transform through move, with a downward raycast capping the
 * fall, and stores IsGrounded's result in grounded for the next frame's jump check. A jump runs
 * through SendMessage: ApplyJumping sends DidJump, which marks jumping and clears the stored press
 * time. restart and trigger reset the flags and the facing.
 */
using UnityEngine;

public class ThirdPersonController : MonoBehaviour
{
    public float jumpHeight = 2.0f;
    public float sensitivity = 0.3f;
    public float gravity = 20.0f;
    public bool whosyourdaddy=false;
    float verticalSpeed;
    private bool canJump = true;
    private float jumpRepeatTime = 0.05f;
    private float jumpTimeout = 0.15f;
    private float groundedTimeout = 0.25f;
    /// <summary>
    /// -10 puts the last press far enough in the past that no jump fires until Jump is pressed.
    /// </summary>
    private float lastJumpButtonTime = -10.0f;
    private bool jumping;
    private bool jumpingReachedApex;
    private float lastJumpStartHeight;
    public float inAirVelocity;
    private float lastGroundedTime;
    private bool inputjump=false;
    public bool grounded;
    private float jump_cost_time;
    public Vector3 target_transform = Vector3.zero;
    public float offset = 0;
    public bool failed = false;
    /// <summary>
    /// Facing applied by restart: yaw -90.
    /// </summary>
    private Vector3 fow = new Vector3(0, -90, 0);
    private float y = 0;
    /// <summary>
    /// movedX and movedY sum the movement of this frame's move calls and are zeroed at the start of
    /// each Update.
    /// </summary>
    private float movedX =0;
    private float movedY = 0;
    private float count;
    public int tan=0;
    private float ttt;
    private float height;

    public void Awake()
    {
        inputjump = false;
    }
    public void fail()
    {
        failed = true;
    }
    public void restart()
    {
        whosyourdaddy = false;
        failed = false;
        transform.eulerAngles = fow;
    }
    /// <summary>
    /// Starts a jump only while grounded and within jumpTimeout (0.15 s) of the last Jump press, so
    /// a press slightly before landing still counts.
    /// </summary>
    void ApplyJumping()
    {
        
        // Prevent jumping too fast after each other
        
        if (CanJump() && canJump && Time.time < lastJumpButtonTime + jumpTimeout)
        {
            verticalSpeed = CalculateJumpVerticalSpeed(jumpHeight);
            // SendMessage reaches this component's own DidJump, which resets lastJumpButtonTime so
            // one press yields one jump.
            SendMessage("DidJump", SendMessageOptions.DontRequireReceiver);
        }
    }
    /// <summary>
    /// Flags the apex once upward speed runs out, zeroes downward speed on the ground, and
    /// otherwise applies gravity; grounded with speed exactly 0 leaves speed unchanged.
    /// </summary>
    void ApplyGravity()
    {
        


        if (jumping && !jumpingReachedApex && verticalSpeed <= 0.0f)
        {
            jumpingReachedApex = true;
            SendMessage("DidJumpReachApex", SendMessageOptions.DontRequireReceiver);
        }

        if (grounded && verticalSpeed < 0)
        {
            verticalSpeed = 0;
            jumping = false;
        }
        else if (!grounded||verticalSpeed>0)
            verticalSpeed -= gravity * Time.deltaTime;

    }
    /// <summary>
    /// With jumpHeight 2 and gravity 20 this gives sqrt(80), about 8.94 units per second.
    /// </summary>
    float CalculateJumpVerticalSpeed(float targetJumpHeight)
    {
        // From the jump height and gravity we deduce the upwards speed 
        // for the character to reach at the apex.
        return Mathf.Sqrt(2 * targetJumpHeight * gravity);
    }
    /// <summary>
    /// Received from ApplyJumping's SendMessage.
    /// </summary>
    void DidJump()
    {
        jumping = true;
        jumpingReachedApex = false;
        lastJumpStartHeight = transform.position.y;
        lastJumpButtonTime = -10;

    }
    
    /// <summary>
    /// Ignored while whosyourdaddy is set; otherwise the same as restart.
    /// </summary>
    public void trigger()
    {
        
        if (whosyourdaddy)
            return;
        restart();

        
    }
    void Update()
    {
        movedX = 0;
        movedY = 0;
        
        if (Input.GetButtonDown("Jump"))
        {
            lastJumpButtonTime = Time.time;
        }
        
        ApplyGravity();
        ApplyJumping();
        RaycastHit hit;
        // The ray starts 1 unit above the feet and reaches 10 units down, so it finds platforms
        // from 1 unit above to 9 units below.
        if (Physics.Raycast(transform.position + Vector3.up, Vector3.down,out hit, 10, 1 << LayerMask.NameToLayer("platform")))
        {

            height = transform.position.y - hit.point.y;
            // If this frame's fall would pass the surface, move only the remaining height: height
            // 0.1, speed -10 and deltaTime 0.02 give a 0.2 drop, so it moves down 0.1.
            if (verticalSpeed < 0 && height < -verticalSpeed * Time.deltaTime)
            {
                this.move(Vector3.down * height);
            }
            else
            {
                this.move(new Vector3(0, verticalSpeed * Time.deltaTime, 0));
            }
        }
        else
        {
            
            this.move(new Vector3(0,verticalSpeed*Time.deltaTime,0));
        }
        // Read by CanJump on the next frame, since ApplyJumping already ran this frame.
        grounded = IsGrounded();
        

    }
    void LateUpdate()
    {
       
    }
    /// <summary>
    /// Adds speed to the position and skips zero vectors. speed.x is trimmed by however far the
    /// frame's running movedX passes 6: with 5 already moved and speed.x 3, movedX becomes 8 and
    /// speed.x is cut to 1.
    /// </summary>
    public void move(Vector3 speed)
    {
        
        if (speed.sqrMagnitude == 0)
            return;
        movedX += speed.x; 
        if(Mathf.Abs(movedX)>6)
        {
            
            int tt = 1;
            if(speed.x<0)
                tt =-1;
            speed.x -= tt * (Mathf.Abs(movedX) - 6);

        }
        
        movedY += speed.y; 
        transform.position += speed;
    }

    public bool IsJumping()
    {
        return jumping;
    }

    public bool CanJump()
    {
        return grounded;
    }
    /// <summary>
    /// Returns false with no platform under the ray. During a jump it returns true only when
    /// falling and the surface is within 0.1 below the feet; outside a jump it returns true. When
    /// the surface faces upward, it snaps the position to 0.01 above the first ray's hit point.
    /// </summary>
    public bool IsGrounded()
    {
        RaycastHit hit;
        if (!Physics.Raycast(transform.position + Vector3.up, Vector3.down, out hit, 10, 1 << LayerMask.NameToLayer("platform")))
        {
            return false;
        }

        

          
  
        if (jumping)
        {
            // We're not grounded if moving upwards with high speed 
            // (e.g. when jumping off a ramp)
            if (verticalSpeed > 0)
            {
                return false;
            }
            // If we're in the middle of a jump, we don't care about the ground 
            // unless we're close to it.
           
            
            if (Physics.Raycast(transform.position + Vector3.up*1.1f, Vector3.down, 1.2f, 1 << LayerMask.NameToLayer("platform")))
            {
                if(hit.normal.y>0)
                  transform.position = new Vector3(transform.position.x,hit.point.y+0.01f,transform.position.z);
                return true;
            }
            
            return false;
        }
        else
        {
            // Outside a jump, any upward-facing hit within the first ray's reach pulls the
            // character onto it, skipping corrections under 0.001.
            if (hit.normal.y > 0)
            if (Mathf.Abs(transform.position.y - (hit.point.y + 0.01f)) > 0.001f)
            {
                Vector3 t = transform.position;
                t.y = hit.point.y + 0.01f;
                transform.position = t;
            }
        }
        return true;
    }



    bool HasJumpReachedApex()
    {
        return jumpingReachedApex;
    }

    bool IsGroundedWithTimeout()
    {
        return lastGroundedTime + groundedTimeout > Time.time;
    }
    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor.
    /// </summary>
    void Reset()
    {
        gameObject.tag = "Player";
    }

}
