/*
 * Maps one mail account's server, port, password, SSL flag and access mode to an SQLite table row,
 * linked to a price through PriceId.
 */
using SQLite;

namespace PriceMatrix
{
    public class EmailClientConfig
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int PriceId { get; set; }

        public string Email { get; set; }
        public string Server { get; set; }
        public int Port { get; set; }
        public string Password { get; set; }
        public bool SSL { get; set; }


        // SMTP/IMAP
        public EmailServerAccessMode AccessMode { get; set; }


        public override string ToString()
        {
            // Id 3 yields "[3] " followed by Email.
            return "[" + this.Id + "] " + Email;
        }
    }
}
