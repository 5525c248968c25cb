// Stand-ins for two third-party Unity assets that the bus uses: the car controller, of which the scripts only
// switch enabled, and the minimap item, whose HideItem hides the item's icon by disabling it here.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour { }

public class bl_MiniMapItem : MonoBehaviour
{
    public void HideItem()
    {
        enabled = false;
    }
}
