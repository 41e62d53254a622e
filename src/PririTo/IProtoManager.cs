/*
 * Gives other managers the game's static ProtoData tables.
 */
namespace PririTo
{
    public interface IProtoManager
    {
        ProtoData GetData();
    }
}
