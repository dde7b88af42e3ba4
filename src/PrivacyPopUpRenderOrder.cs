using UnityEngine;

public class PrivacyPopUpRenderOrder : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Re-parenting to last sibling every frame keeps this popup drawn above siblings added
        // later.
        transform.SetAsLastSibling();
    }
}
