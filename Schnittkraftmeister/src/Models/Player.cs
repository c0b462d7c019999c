namespace Schnittkraftmeister.Models
{
    /// <summary>
    /// A player profile. Players compare by reference; the same person is told apart by Identifier.
    /// </summary>
    public class Player
    {
        public static readonly InternationalizedValue<string> DefaultName = new InternationalizedValue<string>("en") { ["en"] = "Player" };

        public string Identifier { get; set; }
        public string Name { get; set; }

        public Player() { }

        public Player(string identifier, string name)
        {
            Identifier = identifier;
            Name = name;
        }
    }
}
