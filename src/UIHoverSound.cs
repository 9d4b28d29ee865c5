using UnityEngine;
using UnityEngine.EventSystems;

public class UIHoverSound : EventTrigger
{
    public override void OnPointerEnter(PointerEventData eventData)
    {	
    	if(!Settings.isController())
    	{		
        	UISounds.script.playHover();
    	}
    }

    public override void OnSelect(BaseEventData eventData)
    {
    	if(Settings.isController())
    	{		
        	UISounds.script.playHover();
        }
    }
}
