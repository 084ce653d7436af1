// Replaces NGUI: UIRoot, the top of a user interface tree, scaled so that manualHeight virtual pixels fill the screen height.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;

    void Update()
    {
        if (manualHeight <= 0) return;
        float size = 2f / manualHeight;
        Vector3 ls = transform.localScale;
        if (ls.x != size || ls.y != size || ls.z != size)
            transform.localScale = new Vector3(size, size, size);
    }
}
