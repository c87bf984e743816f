/*
 * Relays button input to assignable delegates. In NGUI mode a click fires OnActived and then
 * OnTriggerActivedAfter. When throttling is on and a click lands within IntervalSecond of the last
 * accepted one, it fires OnQuickClick instead. Outside NGUI mode, mouse-down fires OnActived.
 */
using System;
using UnityEngine;

public class NGUIButtonAction : MonoBehaviour
{
    public delegate void ButtonEvent();

    public ButtonEvent OnActived;
    public ButtonEvent OnTriggerActivedAfter;
    public ButtonEvent OnQuickClick;
    public ButtonEvent OnPressBefore;
    public ButtonEvent OnPressAfter;
    public bool NGUI_Button = true;
    [HideInInspector]
    public bool CanQuickClick = true;

    private DateTime m_BeginTime;
    [HideInInspector]
    public int IntervalSecond;

    private void OnClick()
    {
        if (!NGUI_Button)
        {
            return;
        }

        if (!CanQuickClick)
        {
            // Year 1 means m_BeginTime is still default(DateTime), so the first click always
            // passes.
            if (m_BeginTime.Year != 1)
            {
                // Elapsed seconds are truncated: with IntervalSecond 2, a click 1.9 s later gives
                // 1 and is rejected.
                if ((int) (DateTime.Now - m_BeginTime).TotalSeconds < IntervalSecond)
                {
                    if (OnQuickClick != null)
                    {
                        OnQuickClick();
                    }
                    return;
                }
            }
            m_BeginTime = DateTime.Now;
        }

        if (OnActived != null)
        {
            OnActived();
            if (OnTriggerActivedAfter != null)
            {
                OnTriggerActivedAfter();
            }
        }
    }

    private void OnMouseDown()
    {
        // Mouse-down only acts when NGUI_Button is false, the reverse of OnClick.
        if (NGUI_Button)
        {
            return;
        }
        if (OnActived != null)
        {
            OnActived();
        }
    }

    public void OnPress(bool pressed)
    {
        if (pressed)
        {
            if (OnPressBefore != null)
            {
                OnPressBefore();
            }
        }
        else
        {
            if (OnPressAfter != null)
            {
                OnPressAfter();
            }
        }
    }
}
