// Stand-in for the old OA's cookie ticket, a sign-in service of another system: it decrypts
// nothing and takes the cookie itself as the ticket's user name, "name|id".
namespace OA.Core.Services.IDentity
{
    public class OA4TxUserTicket
    {
        public OA4TxUserTicket(string cookie)
        {
            Username = cookie;
        }

        public string Username { get; }
    }
}
