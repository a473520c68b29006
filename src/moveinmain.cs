/*
 * Drives a simpler walking player with no jumping, battery or hazards. It sets horizontal velocity
 * from input, flips to face the way it moves, reports grounded state to the animator, and loads
 * the next build index on a "nextlvl" trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class moveinmain : MonoBehaviour

{
   public float speed;
   float moveinp;
   Rigidbody2D rb;

   bool facingRight = true;
   public bool isgrounded;
   public Transform groundcheck;
   public float checkrad;
   public LayerMask theground;

   public Animator anim;
   private void Start()
   {
       rb = GetComponent<Rigidbody2D>();
   }

   private void FixedUpdate()
   {
       isgrounded = Physics2D.OverlapCircle(groundcheck.position, checkrad, theground);
       moveinp = Input.GetAxis("Horizontal");

       anim.SetFloat("horizontal", Mathf.Abs(moveinp));
       // Vertical velocity is kept, so gravity still works while input fully sets horizontal
       // speed.
       rb.velocity = new Vector2(moveinp * speed, rb.velocity.y);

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

   }
   private void OnTriggerEnter2D(Collider2D collision)
   {
       if (collision.tag == "nextlvl")
       {
           nextlvl();

       }
   }
   void Flip()
   {
       facingRight = !facingRight;
       transform.Rotate(0f, 180f, 0f);
   }
   void nextlvl()
   {
       SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
   }


}
