using UnityEngine;

/// <summary>
/// Variant controller that moves a single tagged attack area to the facing side instead of toggling
/// two, and does not drive walk or jump animations.
/// </summary>
public class Personagem2 : MonoBehaviour {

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

    //verifica se o personagem esta dentro da area de ataque
    private bool EstaNaAreaAtaque;
    // Use this for initialization
    void Start () {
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
        EstaNaAreaAtaque = false;

        //Obter componentes
        CorpoRigido = GetComponent<Rigidbody2D>();
        Colisor = GetComponent<PolygonCollider2D>();
        AnimatorPersonagem = GetComponent<Animator>();
        PersonagemSpriteRender = GetComponent<SpriteRenderer>();


        //configuracoes rigidbody
        //configuracoes para n girar, gravity ativa, e velocidade 1. todas as fisicas
        CorpoRigido.freezeRotation = true;
        // Rotation is frozen so collisions do not tip the character over; gravity scale 1 applies
        // normal project gravity.
        CorpoRigido.gravityScale = 1;
    }
	
	// Update is called once per frame
	void Update () {
        // Only movement, double jump and attack run each frame; the single jump and vertical
        // movement methods are not called from here.
        MovimentoHorizontal();
        PuloDuplo();
        Atacar();

    }
    private void Atacar()
    {
        if (Input.GetKey(KeyCode.LeftShift))
        {
            EstaAtacando = true;
            AnimatorPersonagem.SetBool("estaAtacando", true);
        }
        // Same rule as the other controller: the animator flag drops when the "atacando" state is
        // entered, and the attack stays armed until that state is left with the flag down.
        if ((AnimatorPersonagem.GetCurrentAnimatorStateInfo(0).IsName("atacando")))
        {
            AnimatorPersonagem.SetBool("estaAtacando", false);
        }
        else if (!AnimatorPersonagem.GetBool("estaAtacando"))
        {
            EstaAtacando = false;
        }
        
    }
    private void PuloSimples()
    {
        bool apertaPular = Input.GetButtonDown("Jump");
        // IsTouchingLayers with no argument counts contact with any layer, so any touching
        // collider counts as ground.
        bool tocandoChao = Colisor.IsTouchingLayers();

        if (apertaPular)
        {
            if (tocandoChao)
            {
                Vx = CorpoRigido.velocity.x; //mantem a velocidade lateral
                Vy = VelocidadePular; //ativa a velocidade vertical
                Vector2 Velocidade = new Vector2(Vx, Vy);
                CorpoRigido.velocity = Velocidade; //aplica a velocidade no corpo rigido
            }
        }
    }
    private void PuloDuplo()
    {
        bool apertaPular = Input.GetButtonDown("Jump");
        if(apertaPular && ContadorPulos < 2)
        {
            ContadorPulos += 1;
            Vx = CorpoRigido.velocity.x; //mantem a velocidade lateral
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

            // The one area follows the facing side, so its collider stays enabled.
            PolygonCollider2D Ataque = GameObject.FindGameObjectWithTag("areaAtaque").GetComponent<PolygonCollider2D>();
            Ataque.enabled = true;
            PersonagemSpriteRender.flipX = false;

            GameObject circuloAtaque = GameObject.FindGameObjectWithTag("areaAtaque");
            Transform localCirculoAtaque = circuloAtaque.GetComponent<Transform>();
            // The area is placed 1.456 units to the facing side at the character's height, e.g. a
            // character at x = 2 puts it at x = 3.456.
            localCirculoAtaque.position = new Vector2(1.456f + transform.position.x, transform.position.y);
        }
        if (DirecaoHorizontal < 0)
        {
            PersonagemSpriteRender.flipX = true;

            GameObject circuloAtaque = GameObject.FindGameObjectWithTag("areaAtaque");
            Transform localCirculoAtaque = circuloAtaque.GetComponent<Transform>();
            // Mirrors the right-facing offset, so the area sits at x − 1.456.
            localCirculoAtaque.position = new Vector2(-1.456f + transform.position.x, transform.position.y);
        }
        
        Vx = VelocidadeHorizontal * DirecaoHorizontal;
        Vy = CorpoRigido.velocity.y; //mantida a velocidade vertical

        //criando um vetor, 2D de coordenada 0x e 0y
        Vector2 Velocidade = new Vector2(Vx, Vy);


        //aplicando a vetor velocidade no comportamento do corpo do personagem
        CorpoRigido.velocity = Velocidade;

    }

    private void MovimentoVertical()
    {

        DirecaoVertical = Input.GetAxis("Vertical");
        Vx = CorpoRigido.velocity.x; //mantido a velocidade x
        // Overwriting y with input times 5 would cancel gravity and jumps if this method ran
        // alongside them.
        Vy = VelocidadeVertical * DirecaoVertical; //vy recebe um multiplo da velocidade vertical
        Vector2 Velocidade = new Vector2(Vx, Vy);
        CorpoRigido.velocity = Velocidade;
    }

    void OnCollisionEnter2D(Collision2D objetoTocado)
    {
        // Any collision restores both jumps, as in the other controller.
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
        if(tagObjeto == "inimigo")
        {
            // Enemies are only destroyed while the attack flag is set; being inside the trigger
            // alone has no effect.
            if (EstaAtacando)
            {
                print("tocou: " + tagObjeto); 
                // Destroyed immediately here, without the tint and delay used by the other
                // controller.
                Destroy(objetoTocado.gameObject);
            }
        }
    }
}
