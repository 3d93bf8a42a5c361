using UnityEngine;

/// <summary>
/// Player controller: horizontal walk with sprite flip, up to two jumps between collisions, and a
/// Left Shift attack that destroys enemies touching its trigger while the attack flag is set.
/// </summary>
public class Personagem : MonoBehaviour
{

    //Atributos
    //coordenada X
    private float Vx;

    //coordenada Y
    private float Vy;

    //velocidade horizontal
    private float VelocidadeHorizontal;

    //velocidade vertical
    private float VelocidadeVertical;

    //velocidade de pulo
    private float VelocidadePular;

    //direcao horizontal
    private float DirecaoHorizontal;

    //direcao vertical
    private float DirecaoVertical;

    //variavel do corpo rigido
    private Rigidbody2D CorpoRigido;

    //variavel do Colisor poligonial
    private PolygonCollider2D Colisor;

    //variavel do renderizador de sprites
    private SpriteRenderer PersonagemSpriteRender;

    //variavel do animador do personagem
    private Animator AnimatorPersonagem;

    //contador de salto
    private int ContadorPulos;

    //verificacao se o personagem esta atacando
    private bool EstaAtacando;

    //Colisor da area de ataque, algo como uma hitbox
    private PolygonCollider2D CirculoAtaqueEsquerdo;
    private PolygonCollider2D CirculoAtaqueDireito;

    // Use this for initialization
    void Start()
    {
        //Inicializando variaveis
        Vx = 0;
        Vy = 0;
        DirecaoVertical = 0;
        DirecaoHorizontal = 0;
        VelocidadeHorizontal = 5; //converter metros por segundo
        VelocidadeVertical = 5; //converter metros por segundo
        VelocidadePular = 5;
        ContadorPulos = 0;
        EstaAtacando = false;

        //Obter componentes
        CorpoRigido = GetComponent<Rigidbody2D>();
        Colisor = GetComponent<PolygonCollider2D>();
        AnimatorPersonagem = GetComponent<Animator>();
        PersonagemSpriteRender = GetComponent<SpriteRenderer>();
        // Both attack areas are looked up by tag once; if either tagged object is absent from the
        // scene, the GetComponent call here throws and Start stops before the Rigidbody settings
        // below.
        CirculoAtaqueEsquerdo = GameObject.FindGameObjectWithTag("areaAtaqueEsquerda").GetComponent<PolygonCollider2D>();
        CirculoAtaqueDireito = GameObject.FindGameObjectWithTag("areaAtaqueDireita").GetComponent<PolygonCollider2D>();

        //configuracoes rigidbody
        //configuracoes para n girar, gravity ativa, e velocidade 1. todas as fisicas
        CorpoRigido.freezeRotation = true;
        CorpoRigido.gravityScale = 1;
    }

    // Update is called once per frame
    void Update()
    {
        // Horizontal movement runs before the jump so the jump reads the freshly set x velocity
        // and keeps it.
        MovimentoHorizontal();
        PuloDuplo();
        Atacar();

    }
    private void Atacar()
    {
        // GetKey is true on every frame the key is held, so holding Shift keeps re-arming the
        // attack each frame.
        if (Input.GetKey(KeyCode.LeftShift))
        {
            EstaAtacando = true;
            AnimatorPersonagem.SetBool("andando", false);
            AnimatorPersonagem.SetBool("estaAtacando", true);
        }
        // The animator flag drops as soon as the animator reports the attack state, but the attack
        // stays armed until that state is left with the flag down, so enemies are destroyed
        // during the whole attack animation.
        if ((AnimatorPersonagem.GetCurrentAnimatorStateInfo(0).IsName("atacando")))
        {
            AnimatorPersonagem.SetBool("estaAtacando", false);
        }
        else if (!AnimatorPersonagem.GetBool("estaAtacando"))
        {
            EstaAtacando = false;
        }
    }
    private void PuloDuplo()
    {
        bool apertaPular = Input.GetButtonDown("Jump");
        // Two jumps are allowed until OnCollisionEnter2D resets the counter; with no reset a third
        // press does nothing.
        if (apertaPular && ContadorPulos < 2)
        {
            AnimatorPersonagem.SetBool("parado", false);
            AnimatorPersonagem.SetBool("estaPulando", true);
            ContadorPulos += 1;
            Vx = CorpoRigido.velocity.x; //mantem a velocidade lateral
            // Vertical velocity is replaced, not added, so a second jump while falling at -8 still
            // starts upward at 5.
            Vy = VelocidadePular; //ativa a velocidade vertical
            Vector2 Velocidade = new Vector2(Vx, Vy);
            CorpoRigido.velocity = Velocidade; //aplica a velocidade no corpo rigido
        }
    }

    private void MovimentoHorizontal()
    {
        DirecaoHorizontal = Input.GetAxis("Horizontal");

        //usado para virar a personagem de acordo com a orientacao de movimento

        if (DirecaoHorizontal > 0)
        {

            PersonagemSpriteRender.flipX = false;

            // Only the area on the facing side is enabled; with zero input neither branch runs and
            // the last facing is kept.
            CirculoAtaqueEsquerdo.enabled = false;
            CirculoAtaqueDireito.enabled = true;
        }
        if (DirecaoHorizontal < 0)
        {

            PersonagemSpriteRender.flipX = true;

            CirculoAtaqueEsquerdo.enabled = true;
            CirculoAtaqueDireito.enabled = false;
        }

        // muda a animacao
        if (DirecaoHorizontal != 0)
        {
            AnimatorPersonagem.SetBool("andando", true);
            // Walking clears the attack animation flag, so moving while attacking can cut the
            // attack animation short.
            AnimatorPersonagem.SetBool("estaAtacando", false);
        }
        else
        {
            AnimatorPersonagem.SetBool("andando", false);
        }

        Vx = VelocidadeHorizontal * DirecaoHorizontal;
        // Keeping the current y velocity lets gravity and jumps act while x is overwritten every
        // frame, e.g. full right input gives x = 5.
        Vy = CorpoRigido.velocity.y; //mantida a velocidade vertical

        //criando um vetor, 2D de coordenada 0x e 0y
        Vector2 Velocidade = new Vector2(Vx, Vy);


        //aplicando a vetor velocidade no comportamento do corpo do personagem
        CorpoRigido.velocity = Velocidade;

    }
    void OnCollisionEnter2D(Collision2D objetoTocado)
    {
        //quando bater (p.ex) no chao, a animacao do pulo sera falsa
        AnimatorPersonagem.SetBool("estaPulando", false);
        // Any collision resets the jump count, including touching walls or enemies, not only the
        // ground.
        ContadorPulos = 0;


        // obtem o nome da tag associada ao objeto com o qual
        //o personagem chocou-se
        string tagObjeto;
        tagObjeto = objetoTocado.gameObject.tag;
       
    }

    void OnTriggerStay2D(Collider2D objetoTocado)
    {
        
        // obtem o nome da tag associada ao objeto com o qual
        //o personagem chocou-se
        
       string tagObjeto;
        tagObjeto = objetoTocado.gameObject.tag;

        if (tagObjeto == "inimigo" && EstaAtacando)
        {
            print("tocou: " + tagObjeto);
            byte R = 100;
            byte G = 0;
            byte B = 0;
            byte A = 25;
            Material Material = objetoTocado.GetComponent<Renderer>().material;
            // Color takes floats, so these byte values become 100, 0, 0, 25 rather than a 0–1
            // range; the renderer's material is read via .material, which gives this object its
            // own material instance.
            Material.color = new Color(R, G, B, A);
            // Destruction is delayed 0.2 s so the tint can show; the trigger may fire again during
            // that time and queue further Destroy calls.
            Destroy(objetoTocado.gameObject, 0.2f);
        } 
    }
}
