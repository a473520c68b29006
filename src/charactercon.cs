/*
 * Controls a 2D player whose battery value is spent by jumps and shots. FixedUpdate samples
 * overlap circles for ground, traps and battery pickups and sets horizontal velocity from input.
 * Update reads those flags, drives the animator, refills or resets state, and handles the dash,
 * shoot, jump and fast-fall keys. Trap contact and "rp" triggers reload the scene, and a "nextlvl"
 * trigger loads the next build index. The static pause flag from pausemenu stops input handling
 * but not the checks before it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class charactercon : MonoBehaviour
{
   public Slider battery;
   public float speed;
   float moveinp;
   Rigidbody2D rb;
   public float dashspeed;
   public Transform spawn;
   public GameObject part;
   public GameObject jumppart;
   public GameObject orbl;
   public float bat = 100f;
   public float jumpforce = 2f;
   public float downforce =1f;


   bool facingRight = true;
   public bool isgrounded;
   public Transform groundcheck;
   public float checkrad;
   public bool dsh;
   public LayerMask sticky;
   public LayerMask theground;
   public LayerMask traps;
   public LayerMask batter;
   public bool traptouch;
   public Animator anim;
   public bool jump =true;
   bool batterytouch;
   public Transform mid;
   public GameObject batterr;
   public bool stick;
   public GameObject rip;
   public int jumps;

   private void Start()
   {
       rb = GetComponent<Rigidbody2D>();
   }

   private void FixedUpdate()
   {
       isgrounded = Physics2D.OverlapCircle(groundcheck.position, checkrad, theground);
       // Traps are tested at both the body centre and the feet, so contact at either point counts.
       traptouch = Physics2D.OverlapCircle(mid.position, checkrad, traps) || Physics2D.OverlapCircle(groundcheck.position, checkrad, traps);

       batterytouch = Physics2D.OverlapCircle(groundcheck.position, checkrad, batter);


       moveinp = Input.GetAxis("Horizontal");

       anim.SetFloat("horizontal", Mathf.Abs(moveinp));
       // A dash keeps its speed until landing or a jump.
       if (dsh == false)
       {
           rb.velocity = new Vector2(moveinp * speed, rb.velocity.y);
       }

       // Facing only changes when input points against it, so zero input keeps the current facing.
       if (facingRight == false && moveinp > 0)
       {
           Flip();
       }
       else if (facingRight == true && moveinp < 0)
       {
           Flip();
       }
   }
   private void Update()
   {
       anim.SetBool("isground", isgrounded);
       stick = Physics2D.OverlapCircle(mid.position, checkrad, sticky);
       anim.SetBool("dash", dsh);
       anim.SetBool("sticky", stick);

       anim.SetBool("jump",jump);



       if (batterytouch)
       {
           bat = 100;
       }


       // Landing gives back three jumps, resets speed to 5 and ends a dash. A sticky surface under
       // mid blocks this refill.
       if (isgrounded && stick == false)
       {
           jumps = 3;
           speed = 5;
           jump = false;
           dsh = false;
       }
       

       if (traptouch)
       {
           dead();
       }

       // The battery refill, landing reset and trap death above still run while paused. The key
       // handling and slider update below do not.
       if (pausemenu.Gameispause)
       {
           return;
       }

       if (Input.GetKeyDown(KeyCode.LeftShift))
       {
           if (facingRight == true)
           {
               dash();
           }
           if (facingRight == false)
           {
               dashleft();
           }
       }


       if (Input.GetKeyDown(KeyCode.M))
       {
           // Each shot costs 20 battery, so from 100 five shots bring it to 0 and a sixth is
           // refused.
           if (bat > 0)
           {
               // The shot is pushed along transform.right, which Flip turns around, so it fires
               // the way the player faces.
               Instantiate(orbl, transform.position, transform.rotation).GetComponent<Rigidbody2D>().AddForce(transform.right * 500);
               bat = bat - 20;
           }
       }


       if (Input.GetKeyDown(KeyCode.Space))
       {
           // From a landing at most three jumps are allowed, and each needs a positive battery
           // value.
           if (
             bat>0 && jumps>0
             )

               {



               dsh = false;
               jump = true;
               jumps = jumps - 1;

               // Velocity is replaced, not added to, so every jump starts with the same upward
               // speed and drops dash momentum.
               rb.velocity = Vector2.up * jumpforce;
               // Each jump lowers ground speed by 1, so after three jumps speed goes from 5 to 2
               // until the next landing.
               speed = speed - 1;
               moveinp = 0;
               bat = bat - 4;

               Instantiate(jumppart, groundcheck.position, groundcheck.rotation);

               }
       }

       if (Input.GetKeyDown(KeyCode.S))
       {
           if (isgrounded == false)
           {
               // Fast-fall sets velocity straight down and clears horizontal motion until
               // FixedUpdate applies input again.
               rb.velocity = Vector2.down * downforce;
           }
       }

       battery.value = bat;

       anim.SetBool("jump", jump);
   }
   private void OnTriggerEnter2D(Collider2D collision)
   {
       if (collision.tag == "bat")
       {
           recharge();
       }

       if (collision.tag == "nextlvl")
       {
           nextlvl();

       }

       if (collision.tag=="rip")
       {
           Instantiate(rip);
       }

       if (collision.tag=="rp")
       {
           dead();
       }
   }
   void Flip()
   {
       facingRight = !facingRight;
       // A 180° turn about Y mirrors the sprite and reverses transform.right.
       transform.Rotate(0f, 180f, 0f);
   }

   void dash()
   {
       // While dsh is true, FixedUpdate stops setting horizontal velocity, so this push lasts.
       rb.AddForce(Vector2.right * dashspeed);
       Instantiate(part, spawn);
       dsh = true;

   }
   void dashleft()
   {
       rb.AddForce(Vector2.left * dashspeed);
       Instantiate(part, spawn);
       dsh = true;

   }
   void dead()
   {
       // Reloading the active scene by name restarts the level with all fields at their scene
       // values.
       SceneManager.LoadScene(SceneManager.GetActiveScene().name);
   }
   void recharge()
   {
       bat = 100;

       // This destroys the object assigned to batterr, not the trigger that was touched.
       Destroy(batterr);

   }
   void nextlvl()
   {
       SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
   }

   

   
}
