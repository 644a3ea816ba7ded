/*
 * Drives an animator bool for a HUD panel that opens on toggle and closes itself after a short
 * delay. Open, Close and RestartTimeout share one coroutine handle, so only one auto-close is
 * pending at a time. The coroutine clears the handle when it fires.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Maze.UI
{
    public class Hud : MonoBehaviour
    {
        [SerializeField] GameObject m_Target;

        [Header("Animator")]
        [SerializeField] Animator m_Animator;
        [SerializeField] string m_OpenBool = "Open";
        [SerializeField] float m_StayOpenDuration = .3f;
        private Coroutine timeout;
        private bool open;

        void Start()
        {
            if(m_Target)
            {
                m_Target.SetActive(true);
            }

            m_Animator.SetBool(m_OpenBool, false); 
        }

        public void Open()
        {
            // Toggles, so a second call closes the panel while any pending timeout still runs and
            // later sets false again.
            open = !open;
            if(open)
            {
                RestartTimeout();
            }
            
            m_Animator.SetBool(m_OpenBool, open); 
        }

        public void Close()
        {
            // Only cancels while open, since only an open starts the timeout.
            if(open)
            {
                StopCoroutine(timeout);
                timeout = null;
            }
            
            open = false;
            m_Animator.SetBool(m_OpenBool, open); 
        }

        public void RestartTimeout()
        {
            if(timeout != null)
            {
                StopCoroutine(timeout);
            }

            timeout = StartCoroutine(CloseDelayed());
        }

        IEnumerator CloseDelayed()
        {
            yield return new WaitForSeconds(m_StayOpenDuration);
            open = false;
            m_Animator.SetBool(m_OpenBool, open); 
            timeout = null;
        }
    }
}
