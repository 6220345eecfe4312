// Stand-in for the lightning bolt renderer asset (DigitalRuby.LightningBolt): it keeps the bolt's
// ends and counts its triggers; nothing is drawn.
using UnityEngine;

namespace DigitalRuby.LightningBolt
{
    public class LightningBoltScript : MonoBehaviour
    {
        public Vector3 StartPosition;
        public Vector3 EndPosition;

        // The stand-in's own: how often the bolt was fired
        public int TriggerCount;

        public void Trigger() => TriggerCount++;
    }
}
