/*
 * Once time seconds have passed after Start, hides or shows this object's renderers and colliders,
 * or destroys its children, depending on hideOrDestry.
 */
using UnityEngine;

public class AutoHideDestroy : MonoBehaviour
{
    public Enum hideOrDestry;
    public float time = 2;

    public enum Enum
    {
        hide,
        show,
        destroy,
    }

    void Start()
    {
        // Invoke finds the method by its string name, so renaming doSomeThine breaks the call.
        Invoke("doSomeThine", time);
    }

    void doSomeThine()
    {
        if (Enum.hide == hideOrDestry)
        {
            GOUtil.visible(this, false);
        }
        else if (Enum.show == hideOrDestry)
        {
            GOUtil.visible(this, true);
        }
        else if (Enum.destroy == hideOrDestry)
        {
            GOUtil.destroyChildren(this);
        }
    }
}
