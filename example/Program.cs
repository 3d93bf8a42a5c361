// Does the engine's part for the controllers in src/ and no more: it builds the objects that their
// scene holds, sends Start, then runs one frame a line of standard input (0.1 s of Time.time each)
// and prints what the engine objects show after it.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

if (args.Length != 1 || (args[0] != "Personagem" && args[0] != "Personagem2"))
{
    Console.Error.WriteLine("usage: dotnet run --project example -- Personagem|Personagem2");
    return 2;
}
Host host = new Host(args[0]);
for (string linha; (linha = Console.ReadLine()) != null;)
{
    host.Frame(linha);
    Console.WriteLine(host.Show());
}
return 0;

public class Host
{
    public readonly GameObject Player = new GameObject();

    // The attack areas, then each object made by touch or hit, by tag.
    public readonly Dictionary<string, GameObject> Objects = new Dictionary<string, GameObject>();

    private int Quadro;

    // The attack areas of the controller; a touch reaches the player only through an enabled one.
    private readonly string[] Areas;

    public Host(string controller)
    {
        Areas = controller == "Personagem" ? new[] { "areaAtaqueEsquerda", "areaAtaqueDireita" } : new[] { "areaAtaque" };
        foreach (string tag in new[] { "areaAtaqueEsquerda", "areaAtaqueDireita", "areaAtaque" })
        {
            Objects[tag] = new GameObject { tag = tag };
            Objects[tag].AddComponent<PolygonCollider2D>();
        }
        Player.AddComponent<Rigidbody2D>();
        Player.AddComponent<PolygonCollider2D>();
        Player.AddComponent<SpriteRenderer>();
        Player.AddComponent<Animator>();
        if (controller == "Personagem")
        {
            Player.AddComponent<Personagem>();
        }
        else
        {
            Player.AddComponent<Personagem2>();
        }
        Player.SendMessage("Start");
    }

    // One frame: the words' input and contacts, then Update, in Unity's order; the scripts' contact
    // methods read no input, so the contacts are sent as their words come.
    public void Frame(string line)
    {
        Quadro += 1;
        Time.time += 0.1f;
        Input.axes["Horizontal"] = 0;
        Input.buttonsDown.Clear();
        Input.keys.Clear();
        foreach (string palavra in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] partes = palavra.Split('=', 2);
            string valor = partes.Length > 1 ? partes[1] : "";
            switch (partes[0])
            {
                case "h":
                    Input.axes["Horizontal"] = float.Parse(valor, CultureInfo.InvariantCulture);
                    break;
                case "jump":
                    Input.buttonsDown.Add("Jump");
                    break;
                case "shift":
                    Input.keys.Add(KeyCode.LeftShift);
                    break;
                case "state":
                    Player.GetComponent<Animator>().Play(valor);
                    break;
                case "touch":
                    if (Objeto(valor) && Array.Exists(Areas, area => Objects[area].GetComponent<Collider2D>().enabled))
                    {
                        Player.SendMessage("OnTriggerStay2D", Objeto(valor).GetComponent<Collider2D>());
                    }
                    break;
                case "hit":
                    if (Objeto(valor))
                    {
                        Player.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = Objeto(valor) });
                    }
                    break;
            }
        }
        Player.SendMessage("Update");
    }

    // The object with that tag, made on first use; once destroyed it sends no more contacts.
    private GameObject Objeto(string tag)
    {
        if (!Objects.ContainsKey(tag))
        {
            Objects[tag] = new GameObject { tag = tag };
            Objects[tag].AddComponent<SpriteRenderer>();
            Objects[tag].AddComponent<PolygonCollider2D>();
        }
        return Objects[tag];
    }

    public string Show()
    {
        Vector2 velocidade = Player.GetComponent<Rigidbody2D>().velocity;
        Animator animador = Player.GetComponent<Animator>();
        string linha = $"frame {Quadro}: velocity ({velocidade.x}, {velocidade.y}) flipX {Player.GetComponent<SpriteRenderer>().flipX}"
            + $" andando {animador.GetBool("andando")} estaPulando {animador.GetBool("estaPulando")} estaAtacando {animador.GetBool("estaAtacando")}";
        foreach (KeyValuePair<string, GameObject> objeto in Objects)
        {
            Renderer renderizador = objeto.Value.GetComponent<Renderer>();
            if (renderizador == null)
            {
                linha += $" | {objeto.Key} enabled {objeto.Value.GetComponent<Collider2D>().enabled}";
            }
            else
            {
                Color cor = renderizador.material.color;
                linha += $" | {objeto.Key} {(objeto.Value ? "alive" : "destroyed")} color ({cor.r}, {cor.g}, {cor.b}, {cor.a})";
            }
        }
        Vector2 posicao = Objects["areaAtaque"].transform.position;
        return linha + $" | areaAtaque at ({posicao.x}, {posicao.y})";
    }
}
