/*
 * Touch button that drives a named CrossPlatformInput virtual axis. On enable, it registers the
 * axis if it does not exist yet, or reuses the existing one. It also looks for another button with
 * the same axis name. It responds both to EventSystem pointer events and to NGUI's OnPress
 * message. A press moves the axis one step toward axisValue, and a release moves it one step back
 * toward zero; each event moves it only once.
 */
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class AxisTouchButtonNGUI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public string axisName = "Horizontal";                              
        public float axisValue = 1;                                           
        public float responseSpeed = 3;                                       
        public float returnToCentreSpeed = 3;                                 
        
        private AxisTouchButtonNGUI m_PairedWith;            
        private CrossPlatformInputManager.VirtualAxis m_Axis; 

        private void OnEnable()
        {
            if (!CrossPlatformInputManager.AxisExists(axisName))
            {
                m_Axis = new CrossPlatformInputManager.VirtualAxis(axisName);
                CrossPlatformInputManager.RegisterVirtualAxis(m_Axis);
            }
            else
            {
                m_Axis = CrossPlatformInputManager.VirtualAxisReference(axisName);
            }
            FindPairedButton();
        }

        private void FindPairedButton()
        {
            // This finds only active buttons. If several share the axis name, the last match is
            // the one kept.
            var otherAxisButtons = FindObjectsOfType(typeof(AxisTouchButtonNGUI)) as AxisTouchButtonNGUI[];

            if (otherAxisButtons != null)
            {
                for (int i = 0; i < otherAxisButtons.Length; i++)
                {
                    if (otherAxisButtons[i].axisName == axisName && otherAxisButtons[i] != this)
                    {
                        m_PairedWith = otherAxisButtons[i];
                    }
                }
            }
        }

        private void OnDisable()
        {
            m_Axis.Remove();
        }

        public void OnPointerDown(PointerEventData data)
        {
            Move();
        }

        public void OnPointerUp(PointerEventData data)
        {
            Stop();
        }

        void OnPress(bool isPress)
        {
            if (isPress)
            {
                Move();
            }
            else
            {
                Stop();
            }
        }

        void Move()
        {
            // Retries the pairing in case the partner button was enabled after this one.
            if (m_PairedWith == null)
            {
                FindPairedButton();
            }
            // Moves at most responseSpeed times deltaTime per call. With responseSpeed 3 and a
            // 0.02-second frame, one press moves the axis from 0 to 0.06, not to axisValue.
            m_Axis.Update(Mathf.MoveTowards(m_Axis.GetValue, axisValue, responseSpeed * Time.deltaTime));
        }

        void Stop()
        {
            // Steps toward zero at returnToCentreSpeed.
            m_Axis.Update(Mathf.MoveTowards(m_Axis.GetValue, 0, returnToCentreSpeed * Time.deltaTime));
        }
    }
}
