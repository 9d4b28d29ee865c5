using UnityEngine;
using UnityEngine.EventSystems;

public class UISelectSound : EventTrigger
{
    public override void OnSelect(BaseEventData eventData)
    {
    	if(!Settings.isController())
    	{		
        	UISounds.script.playNavSelect();
    	}
    }

     public override void OnSubmit(BaseEventData data)
     {
    	if(Settings.isController())
    	{		
        	UISounds.script.playNavSelect();
        }
    }
}
