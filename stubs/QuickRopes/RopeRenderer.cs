// Stand-in for QuickRopes' RopeRenderer, which draws a rope: a plain Behaviour whose enabled state
// shows or hides the rope. Nothing is drawn.
using UnityEngine;

namespace PrinoDex.Utilities
{
    public class RopeRenderer : Behaviour
    {
    }
}
