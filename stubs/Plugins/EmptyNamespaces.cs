// Stand-ins for two libraries the game imports but never uses: empty namespaces, compiled into the game.
namespace SimpleJSON {}
namespace Holoville.HOTween.Core {}
