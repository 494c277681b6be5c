// Stand-in for DigitalRuby.LightningBolt.LightningBoltScript: keeps its start/end objects and positions;
// Trigger() records a strike (StrikeCount, LastStrikeStart/End, stand-in only) between the start and end
// (the objects' positions when set, else the positions). Draws nothing.
using UnityEngine;

namespace DigitalRuby.LightningBolt
{
    public class LightningBoltScript : MonoBehaviour
    {
        public GameObject StartObject;
        public Vector3 StartPosition;
        public GameObject EndObject;
        public Vector3 EndPosition;

        public int StrikeCount { get; private set; }
        public Vector3 LastStrikeStart { get; private set; }
        public Vector3 LastStrikeEnd { get; private set; }

        public void Trigger()
        {
            LastStrikeStart = StartObject ? StartObject.transform.position : StartPosition;
            LastStrikeEnd = EndObject ? EndObject.transform.position : EndPosition;
            StrikeCount++;
        }
    }
}
