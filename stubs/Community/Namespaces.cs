// Stand-in for namespaces the game imports but uses nothing from (PathologicalGames' pool manager, the Lorletix SDK).
namespace PathologicalGames { internal static class Marker { } }
namespace LorletixSdk { internal static class Marker { } }
