// Stand-in for the server kit's description of a game room as sent over the network. src only
// names it as the element type of ResponseFindGameRoomsMessage.games and reads none of its members.
namespace MasterServerKit
{
    public class SpawnedGameNetwork
    {
    }
}
