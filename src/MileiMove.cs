using UnityEngine;
using UnityEngine.SceneManagement;

public class MileiMove : MonoBehaviour
{
    int Health = 5;

    //Version 1
    public GameObject[] TotalVidas;

    public GameObject BulletPrefab;

    public float Speed;

    public float JumpForce;

    private Rigidbody2D Rigidbody2D;

    private Animator Animator;

    private float horizontal;

    private bool Grounded;

    //Disparar Weapon
    private float lastShoot;
    private void Start()
    {
        Rigidbody2D = GetComponent<Rigidbody2D>();
        Animator = GetComponent<Animator>();
    }

    
    private void Update()
    {

        if (Time.timeScale == 1)
        {
        // Raw input gives -1, 0 or 1 with no smoothing. The value is applied in FixedUpdate.
        horizontal = Input.GetAxisRaw("Horizontal");

        Animator.SetBool("Running", horizontal != 0.0f);

        //Cambiamos de direccion el personaje.(facing)
        if (horizontal < 0.0f)
        {
            // A negative x means facing left. Shoot reads this scale back, and at zero input the
            // last facing is kept.
            transform.localScale = new Vector3(-9f,9f,1f);
        }else if(horizontal > 0.0f)
        {
            transform.localScale = new Vector3(9f,9f,1f);
        }

        //Detectar si es que esta en el suelo.
        if(Physics2D.Raycast(transform.position, Vector3.down, 2f))
        {
            Grounded = true;
        }
        else
        {
            Grounded = false;
            // Running is forced off while airborne, overriding the value set above.
            Animator.SetBool("Running", false);
        }

        //Apretamos w para saltar.
        if(Input.GetKeyDown(KeyCode.W) && Grounded)
        {
            Jump();
        }
        
        //Apretamos espacio para disparar.
        if(Input.GetKey(KeyCode.Space) && Time.time > lastShoot + 0.4f)
        {
            Shoot();
            lastShoot = Time.time;
        }
        }
    }

    //Funciones de la clase.
    private void Jump()
    {
        // A single impulse-style push. The frame's force is applied at the next physics step.
        Rigidbody2D.AddForce(Vector2.up * JumpForce);
    }

    private void Shoot()
    {
        //Hacer que la bala salga desde el weapon yendo para donde mire milei.
        Vector3 offset = Vector3.zero; offset.y = -0.2f;
        Vector3 direction;

      // Any scale other than exactly 9 shoots left.
      if (transform.localScale.x == 9f)
    { 
        direction = Vector2.right;

    }else
    {
        direction = Vector2.left;
    }

    //Se instancia el prefab de la bala.
    GameObject bullet = Instantiate(BulletPrefab, transform.position + direction * 1.5f + offset, Quaternion.identity);
    bullet.GetComponent<BulletScript>().SetDirection(direction);
    bullet.GetComponent<BulletScript>().SetScale(direction);
    Destroy(bullet, 1); //Destruir la bala despues de 1 segundo.

    
    }
    private void FixedUpdate() //Mover a Milei.
    {
        // Vertical velocity is kept, so jumps and gravity are unaffected by horizontal control.
        Rigidbody2D.velocity = new Vector2(horizontal * Speed, Rigidbody2D.velocity.y);
    }


    public void Hit()
    {
        if (Health == 0) return;
        Health--; //Le restamos 1 vida y eliminamos el GameObject de la vida dependiendo de las vidas del jugador.

        // Health indexes the life icons, so TotalVidas needs at least 5 entries. Element 4 is
        // removed first and element 0 last.
        Destroy(TotalVidas[Health]);
        if (Health == 0)
        {
            Destroy(gameObject);
            // timeScale 0 carries into the next scene. The game-over scene must come right after
            // this one in the build order.
            Time.timeScale = 0f;
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1); //Le sumamos 1 al numero de la escena.
        }

    }
}
