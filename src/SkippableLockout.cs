/*
 * Keeps a counted lockout that nested callers open with Add and close with Subtract, each Add
 * matched by one Subtract. Only the first Add (count 0 to 1) and the Subtract that brings the
 * count back to 0 notify the registered watchers. The same two steps move this object between the
 * default and ignore layers, and the closing step records the time. The first instance to wake
 * becomes the shared one, and watchers live in a static set apart from it.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("")]
public class SkippableLockout : MonoBehaviour
{
    private static SkippableLockout m_instance;

    /// <summary>
    /// A set, so registering the same watcher twice still gives it one callback per transition.
    /// </summary>
    private static HashSet<ILockoutWatcher> m_watchers = new HashSet<ILockoutWatcher>();

    private int m_count;

    public static float LastLockoutEndTime { get; private set; }

    public static bool Active
    {
        get
        {
            if (m_instance)
            {
                return m_instance.m_count > 0;
            }

            Debug.LogWarning("Skippable lockout instance does not exist");
            return false;
        }
    }

    public static void Add()
    {
        m_instance.m_count++;
        Layer.SetLayerRecursive(m_instance.gameObject, Layer.kDefault);
        if (m_instance.m_count == 1)
        {
            foreach (ILockoutWatcher watcher in m_watchers)
            {
                watcher.OnLockoutEnable();
            }
        }
    }

    public static void Subtract()
    {
        if (!m_instance)
        {
            return;
        }

        m_instance.m_count--;
        if (m_instance.m_count == 0)
        {
            Layer.SetLayerRecursive(m_instance.gameObject, Layer.kIgnore);
            LastLockoutEndTime = Time.time;
            foreach (ILockoutWatcher watcher in m_watchers)
            {
                watcher.OnLockoutDisable();
            }
        }

        if (m_instance.m_count < 0)
        {
            Debug.LogWarning("Skippable Lockout count dropped below 0");
        }
    }

    public static void RegisterWatcher(ILockoutWatcher watcher)
    {
        m_watchers.Add(watcher);
    }

    public static void DeregisterWatcher(ILockoutWatcher watcher)
    {
        m_watchers.Remove(watcher);
    }

    private void Awake()
    {
        if (m_instance)
        {
            Debug.LogWarning("Multiple Skippable Lockouts trying to set up");
        }
        else
        {
            m_instance = this;
        }
    }
}
