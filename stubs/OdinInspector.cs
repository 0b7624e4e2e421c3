// Stand-in for Odin Inspector's Sirenix.OdinInspector: only the base class the game's scripts use.
namespace Sirenix.OdinInspector
{
    /// <summary>
    /// A MonoBehaviour; the serialization it adds in the editor has no part to play here.
    /// </summary>
    public class SerializedMonoBehaviour : UnityEngine.MonoBehaviour
    {
    }
}
