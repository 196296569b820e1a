// Part of the engine's stand-in: the UnityScript runtime namespaces that the converted scripts import.
// They hold nothing the game calls, so they are declared empty here.
namespace Boo.Lang.Runtime { }
namespace UnityScript.Lang { }
