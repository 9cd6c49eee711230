/*
 * Holder that a load coroutine fills with a UnityEngine.Object; DelObj only drops the reference.
 */
using UnityEngine;

public class RMSUnityObject 
{
	public Object data { get; set; }

    public void DelObj()
    {
        if (data == null)
            return;
        data = null;
    }
}
