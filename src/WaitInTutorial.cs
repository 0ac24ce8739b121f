using UnityEngine;

public class WaitInTutorial : CustomYieldInstruction {
         
        private float waitTime;
        private bool b = true;
        public WaitInTutorial(float time)
        {
            // A time of zero or less makes b false, so the wait ends at once.
            waitTime = Time.realtimeSinceStartup + time;
            if (Time.realtimeSinceStartup < waitTime)
            {
                b = true;
            } else {
                b = false;
            }
        }
        public override bool keepWaiting
        {
            get
            {
                return b && Time.realtimeSinceStartup < waitTime;
            }
        }
    }
