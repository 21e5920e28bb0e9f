// Stand-in for the NGUI plug-in (the part not in src/): widgets keep their values, tweens really
// tween, buttons run their EventDelegates on the OnClick message. Nothing is drawn.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using AnimationOrTween;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;
    public Color color = Color.white;
    public float fillAmount = 1f;
    public bool invert;
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
}

public class UISlider : MonoBehaviour
{
    /// <summary>The slider whose onChange is running.</summary>
    public static UISlider current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] float mValue;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            mValue = v;
            UISlider before = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = before;
        }
    }
}

public class UIScrollBar : UISlider { }

/// <summary>
/// Reposition lays the children out in a row, cellWidth apart.
/// </summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    public void Reposition()
    {
        for (int i = 0; i < transform.childCount; i++)
            transform.GetChild(i).localPosition = new Vector3(i * cellWidth, 0, 0);
    }
}

public class UICamera : MonoBehaviour
{
    public enum ClickNotification { None, Always, BasedOnDelta }

    public class MouseOrTouch
    {
        public ClickNotification clickNotification = ClickNotification.Always;
    }

    public static MouseOrTouch currentTouch = new MouseOrTouch();
    public static GameObject selectedObject;
}

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public State state;

    public void SetState(State state, bool immediate)
    {
        this.state = state;
    }
}

/// <summary>
/// A click runs onClick while the button is enabled: its component on and its collider, if any, on.
/// </summary>
public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public bool isEnabled
    {
        get
        {
            BoxCollider2D box = GetComponent<BoxCollider2D>();
            Collider col = GetComponent<Collider>();
            return enabled && (!box || box.enabled) && (!col || col.enabled);
        }
    }

    void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

/// <summary>
/// A call of a method on a target, with parameters that are values or members of objects.
/// </summary>
[System.Serializable]
public class EventDelegate
{
    [System.Serializable]
    public class Parameter
    {
        public Object obj;
        public string field;
        public object fixedValue;

        public Parameter() { }
        public Parameter(Object obj, string field) { this.obj = obj; this.field = field; }
        public Parameter(object value) { fixedValue = value; }

        public object value
        {
            get
            {
                if (fixedValue != null) return fixedValue;
                if (string.IsNullOrEmpty(this.field)) return obj;
                MemberInfo[] found = obj.GetType().GetMember(this.field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (found.Length == 0) return null;
                return found[0] is FieldInfo f ? f.GetValue(obj) : ((PropertyInfo)found[0]).GetValue(obj);
            }
        }
    }

    public MonoBehaviour target;
    public string methodName;
    public Parameter[] parameters = new Parameter[0];

    public EventDelegate() { }

    public EventDelegate(MonoBehaviour target, string methodName, params Parameter[] parameters)
    {
        this.target = target;
        this.methodName = methodName;
        this.parameters = parameters;
    }

    public bool Execute()
    {
        if (!target) return false;
        foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
        {
            if (m.Name != methodName || m.GetParameters().Length != parameters.Length) continue;
            object[] args = new object[parameters.Length];
            for (int i = 0; i < args.Length; i++)
            {
                object v = parameters[i].value;
                System.Type t = m.GetParameters()[i].ParameterType;
                args[i] = v == null || t.IsInstanceOfType(v) ? v
                    : t.IsEnum ? System.Enum.Parse(t, v.ToString()) : System.Convert.ChangeType(v, t);
            }
            m.Invoke(target, args);
            return true;
        }
        return false;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        // A copy, so a delegate that changes the list does not break the loop.
        foreach (EventDelegate del in list.ToArray())
            del.Execute();
    }
}
