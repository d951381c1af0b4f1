// Stand-in for plug-ins and engine modules whose namespaces the scripts import but whose members
// they do not use: TextMesh Pro, the engine's event system and assertions.
namespace TMPro
{
}

namespace UnityEngine.EventSystems
{
}

namespace UnityEngine.Assertions
{
}
