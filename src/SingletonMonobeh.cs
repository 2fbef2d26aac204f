/*
 * Generic base that gives each MonoBehaviour subclass T a static, lazily found instance plus two
 * events held on that instance. Instance searches the scene on first use and caches the result; if
 * nothing is found it builds a short call-stack text, copies it to the system clipboard through
 * TextEditor and writes a message to the console. The static UpdatedWith and Updated events
 * forward subscriptions to private events on the current instance, and the protected OnUpdated
 * overloads raise them, so subscriptions belong to that object, not to the type.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using UnityEngine;

public class SingletonMonobeh<T> : MonoBehaviour where T : SingletonMonobeh<T>
{
    /// <summary>
    /// Static fields are per closed generic type, so each T has its own cache; subclasses may also
    /// assign it.
    /// </summary>
    protected static T _instance;

    /// <summary>
    /// Reads only the cache and never searches the scene, so it returns false until Instance has
    /// found an object; Unity's == treats a destroyed object as null.
    /// </summary>
    public static bool TryGetInstance(out T instance)
    {
        instance = _instance;
        return _instance != null;
    }

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                // When more than one object of type T exists, the first found is cached and
                // returned without any message.
                _instance = FindObjectOfType<T>();
                int count = FindObjectsOfType<T>().Length;
                if (count > 1)
                {
                    return _instance;
                }
                if (_instance == null)
                {
                    string stackTrace = string.Empty;
                    // Collects at most ten frames, stopping at the first frame that has no method.
                    for (int i = 0; i < 10; i++)
                    {
                        StackFrame sf = new StackFrame(i);
                        if (sf == null)
                        {
                            break;
                        }
                        MethodBase mb = sf.GetMethod();
                        if (mb == null)
                        {
                            break;
                        }
                        var type = mb.DeclaringType;
                        var methodName = mb.Name;
                        stackTrace += i + " Called by: " + methodName + "     Method: " + mb + "     Type: " + type + '\n';
                    }
                    // TextEditor.Copy puts the collected stack text on the system clipboard before
                    // the variable is reused for the console message.
                    var textEditor = new TextEditor();
                    textEditor.text = stackTrace;
                    textEditor.SelectAll();
                    textEditor.Copy();
                    stackTrace = "May be destroyed " + typeof(T) + "cant FindObjectOfType<" + typeof(T) + ">();";
                    Console.WriteLine(stackTrace, ConsoleColor.DarkMagenta);
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Adding resolves Instance and may search the scene; with no instance the handler is dropped
    /// without notice.
    /// </summary>
    public static event Action<bool> UpdatedWith
    {
        add
        {
            var inst = Instance;
            if (inst != null)
            {
                inst._updatedWith += value;
            }

        }
        // Removing uses only the cached instance, so it does nothing before any lookup has found
        // one.
        remove
        {
            if (_instance != null)
            {
                _instance._updatedWith -= value;
            }

        }
    }

    /// <summary>
    /// Raises UpdatedWith on the current instance; returns quietly if none can be found.
    /// </summary>
    protected static void OnUpdated(bool value)
    {
        var inst = Instance;
        if (inst == null)
        {
            return;
        }
        if (inst._updatedWith != null)
        {
            inst._updatedWith(value);
        }
    }

    private event Action<bool> _updatedWith;



    /// <summary>
    /// Drops every Updated subscriber; UpdatedWith subscribers are kept.
    /// </summary>
    public static void ClearUpdateList()
    {
        var inst = Instance;
        if (inst != null)
        {
            inst._updated = null;
        }
    }

    /// <summary>
    /// Adding skips a handler already in the invocation list, compared by delegate equality (same
    /// target and method), and prints a message instead.
    /// </summary>
    public static event Action Updated
    {
        add
        {
            var inst = Instance;
            if (inst != null)
            {
                if (inst._updated != null)
                {
                    foreach (var item in inst._updated.GetInvocationList())
                    {
                        if (item == (Delegate)value)
                        {
                            Console.WriteLine(value + " already binded");
                            return;
                        }
                    }

                    inst._updated += value;
                }
                else
                {
                    inst._updated += value;
                }
            }

        }
        remove
        {
            if (_instance != null)
            {
                _instance._updated -= value;
            }

        }
    }

    /// <summary>
    /// Raises Updated on the current instance; returns quietly if none can be found.
    /// </summary>
    protected static void OnUpdated()
    {
        var inst = Instance;
        if (inst == null)
        {
            return;
        }
        if (inst._updated != null)
        {
            inst._updated();
        }
    }

    private event Action _updated;
}
