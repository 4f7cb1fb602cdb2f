/*
 * Shows frames per second on a label. It counts frames, and once at least half a second of real
 * time has passed, divides the count by the elapsed time and restarts the window.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EscapeSystem
{
    public class FPSCheck : MonoBehaviour
    {

        [SerializeField]
        private UILabel label;
        private int framecount;
        private float prevtime;


        // Use this for initialization
        void Start()
        {
            this.framecount = 0;
            this.prevtime = 0.0f;
        }

        // Update is called once per frame
        void Update()
        {
            framecount++;
            var time = Time.realtimeSinceStartup - prevtime;
            if (time >= 0.5f)
            {
                label.text = this.GetFPS(time).ToString(".00");
                framecount = 0;
                prevtime = Time.realtimeSinceStartup;
            }
        }

        //FPS計測
        public float GetFPS(float time)
        {
            // E.g. 30 frames over 0.5 s gives 60.
            return framecount / time;
        }
    }
}
