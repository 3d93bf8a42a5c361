/*
 * Drives the Personagem and Personagem2 controllers through the example's Host and checks only
 * what engine objects show afterwards: velocity, flipX, animator booleans, collider flags,
 * material colours and whether objects still test alive. Console output goes to Saida, so a test
 * can check what a controller printed. Time.time, Input and the scene list are static and carry
 * over between tests. That is why tests run one at a time and why Dispose destroys each test's
 * objects.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs a controller as the example does the engine's part: Start, then frames of input,
// contacts and Update; it asserts only on what the engine objects show.
public class ControllerTests : IDisposable
{
    private readonly StringWriter Saida = new StringWriter();
    private Host Host;

    public ControllerTests()
    {
        // xUnit builds a new instance per test, so Saida holds only this test's output.
        Console.SetOut(Saida);
    }

    // Destroys the test's scene, so that the next test finds none of its objects by tag.
    public void Dispose()
    {
        // Tests that build no Host have nothing to destroy here.
        if (Host == null)
        {
            return;
        }
        foreach (GameObject objeto in Host.Objects.Values)
        {
            // With no delay the object is marked at the current Time.time, and the bool test needs
            // Time.time to be strictly less than that, so it tests false at once.
            UnityEngine.Object.Destroy(objeto);
        }
        UnityEngine.Object.Destroy(Host.Player);
    }

    private Vector2 Velocidade => Host.Player.GetComponent<Rigidbody2D>().velocity;
    private Animator Animador => Host.Player.GetComponent<Animator>();

    /// <summary>
    /// Forces a fall by setting y to -8 and keeping x.
    /// </summary>
    private void Cair()
    {
        Host.Player.GetComponent<Rigidbody2D>().velocity = new Vector2(Velocidade.x, -8);
    }

    [Fact]
    public void PersonagemWalksFlipsAndEnablesTheAreaOnTheFacingSide()
    {
        Host = new Host("Personagem");
        Host.Frame("shift");
        // The preset y of -3 shows that h=1 sets only x to 5 and leaves y alone.
        Host.Player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -3);

        Host.Frame("h=1");
        Assert.Equal(new Vector2(5, -3), Velocidade);
        Assert.False(Host.Player.GetComponent<SpriteRenderer>().flipX);
        Assert.True(Host.Objects["areaAtaqueDireita"].GetComponent<PolygonCollider2D>().enabled);
        Assert.False(Host.Objects["areaAtaqueEsquerda"].GetComponent<PolygonCollider2D>().enabled);
        Assert.True(Animador.GetBool("andando"));
        Assert.False(Animador.GetBool("estaAtacando"));

        Host.Frame("h=-1");
        Assert.Equal(-5, Velocidade.x);
        Assert.True(Host.Player.GetComponent<SpriteRenderer>().flipX);
        Assert.False(Host.Objects["areaAtaqueDireita"].GetComponent<PolygonCollider2D>().enabled);
        Assert.True(Host.Objects["areaAtaqueEsquerda"].GetComponent<PolygonCollider2D>().enabled);

        // Frame resets the axis to 0, so x drops to 0, while flipX and the left area keep the
        // previous frame's side.
        Host.Frame("");
        Assert.Equal(0, Velocidade.x);
        Assert.True(Host.Player.GetComponent<SpriteRenderer>().flipX);
        Assert.True(Host.Objects["areaAtaqueEsquerda"].GetComponent<PolygonCollider2D>().enabled);
        Assert.False(Animador.GetBool("andando"));
    }

    [Theory]
    [InlineData("Personagem")]
    [InlineData("Personagem2")]
    public void DoubleJumpUntilAnyCollision(string controlador)
    {
        Host = new Host(controlador);
        Host.Frame("h=1 jump");
        Assert.Equal(new Vector2(5, 5), Velocidade);
        Cair();
        Host.Frame("h=1 jump");
        Assert.Equal(new Vector2(5, 5), Velocidade);
        Cair();
        // A third jump leaves the forced -8 untouched, so only two jumps count.
        Host.Frame("h=1 jump");
        Assert.Equal(new Vector2(5, -8), Velocidade);

        // The hit is sent before Update in the same frame, so this frame's jump applies again.
        Host.Frame("h=1 hit=parede jump");
        Assert.Equal(new Vector2(5, 5), Velocidade);
    }

    [Fact]
    public void PersonagemShowsTheJumpUntilACollision()
    {
        Host = new Host("Personagem");
        Host.Frame("jump");
        Assert.True(Animador.GetBool("estaPulando"));
        Host.Frame("hit=chao");
        Assert.False(Animador.GetBool("estaPulando"));
    }

    [Fact]
    public void PersonagemArmedAttackTintsAnEnemyAndDestroysItAfterADelay()
    {
        Host = new Host("Personagem");
        Host.Frame("shift");
        Assert.True(Animador.GetBool("estaAtacando"));
        // The touch below reaches the player only because an attack area was enabled by these
        // frames.
        Host.Frame("shift state=atacando");
        Host.Frame("shift touch=inimigo");
        // Frame has already added its 0.1 s, so this is the Time.time at which the touch was sent.
        float tocado = Time.time;

        GameObject inimigo = Host.Objects["inimigo"];
        Assert.Contains("tocou: inimigo", Saida.ToString());
        Assert.Equal(new Color(100, 0, 0, 25), inimigo.GetComponent<Renderer>().material.color);
        // Alive at +0.19 and dead at +0.2 puts the destroy delay above 0.19 and at most 0.2.
        Time.time = tocado + 0.19f;
        Assert.True(inimigo);
        Time.time = tocado + 0.2f;
        Assert.False(inimigo);
    }

    [Fact]
    public void PersonagemLeavesOtherTagsAndUnarmedTouchesAlone()
    {
        Host = new Host("Personagem");
        Host.Frame("shift");
        // Armed, but the tag is not the enemy's.
        Host.Frame("touch=parede");
        // The attack state alone, without shift, does not set estaAtacando.
        Host.Frame("state=atacando");
        Assert.False(Animador.GetBool("estaAtacando"));
        Host.Frame("state=parado");
        Host.Frame("touch=inimigo");

        // Moves past any pending destroy delay.
        Time.time += 1;
        Assert.True(Host.Objects["parede"]);
        Assert.True(Host.Objects["inimigo"]);
        Assert.Equal(default, Host.Objects["inimigo"].GetComponent<Renderer>().material.color);
        Assert.Equal("", Saida.ToString());
    }

    [Fact]
    public void PersonagemStartFailsWithoutTheTaggedAttackAreas()
    {
        // Dispose has destroyed earlier tests' attack areas, so the lookups by tag find none.
        GameObject jogador = new GameObject();
        jogador.AddComponent<Rigidbody2D>();
        jogador.AddComponent<Personagem>();

        // SendMessage does not wrap exceptions, so Start's NullReferenceException arrives as it
        // is.
        Assert.Throws<NullReferenceException>(() => jogador.SendMessage("Start"));
    }

    [Fact]
    public void Personagem2MovesTheAttackAreaToTheFacingSide()
    {
        Host = new Host("Personagem2");
        Host.Player.transform.position = new Vector2(2, 1);
        GameObject area = Host.Objects["areaAtaque"];

        Host.Frame("h=1");
        // Player x is 2, so the area sits 1.456 to the right; h=-1 mirrors it to 2 - 1.456 =
        // 0.544.
        Assert.Equal(3.456f, area.transform.position.x, 0.0001f);
        Assert.Equal(1, area.transform.position.y);
        Assert.True(area.GetComponent<PolygonCollider2D>().enabled);
        Assert.False(Host.Player.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(5, Velocidade.x);

        Host.Frame("h=-1");
        Assert.Equal(0.544f, area.transform.position.x, 0.0001f);
        Assert.True(Host.Player.GetComponent<SpriteRenderer>().flipX);
        Assert.True(area.GetComponent<PolygonCollider2D>().enabled);
    }

    [Fact]
    public void Personagem2DestroysAnEnemyAtOnceOnlyWhenArmed()
    {
        Host = new Host("Personagem2");
        // Without shift the touch leaves the enemy alive.
        Host.Frame("touch=inimigo");
        Assert.True(Host.Objects["inimigo"]);

        Host.Frame("h=1 shift");
        Host.Frame("shift state=atacando");
        Host.Frame("touch=inimigo");
        // Time.time was not advanced after the touch, so the destroy took effect within that
        // frame.
        Assert.False(Host.Objects["inimigo"]);
        Assert.Contains("tocou: inimigo", Saida.ToString());
    }

    [Fact]
    public void ExampleWantsTheNameOfAController()
    {
        // The example's top-level statements are the assembly entry point; an unknown controller
        // name returns 2.
        Assert.Equal(2, typeof(Host).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "Outro" } }));
    }
}
