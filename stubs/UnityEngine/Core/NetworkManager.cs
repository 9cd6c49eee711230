// Stand-in for the engine's networking manager (UnityEngine.Networking): Main adds it to its object
// and reads the address it was given; nothing here opens a connection.
namespace UnityEngine.Networking
{
    public class NetworkManager : MonoBehaviour
    {
        public string networkAddress = "localhost";
    }
}
