/*
 * Reads one command line at a time from standard input and applies it to the scene built by
 * Scene.Load, through reflection. After each command it prints the tree of active objects. While
 * any coroutine is pending, it then steps frames on a real clock and reprints the tree only when
 * its text changes. Input is not read again until no coroutine is left. The tests call Do, Find
 * and Screen directly, with the same lines a user would type.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;

// The host's part: reads a click, keystroke or pick a line, `<path> <member> [argument]`, runs the frames and prints the screen
public static class Program
{
    public static void Main()
    {
        var top = Scene.Load();
        // Holds the last text printed, so the frame loop below writes only screens that differ
        // from it.
        var shown = Screen(top);
        Console.Write(shown);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Do(top, line);
                Console.Write(shown = Screen(top));

                // The clock is restarted after every frame, so each Frame call gets the seconds
                // since the previous frame: the 50 ms sleep plus the time spent stepping and
                // drawing.
                var clock = Stopwatch.StartNew();
                while (Player.running)
                {
                    Thread.Sleep(50);
                    Player.Frame((float)clock.Elapsed.TotalSeconds);
                    clock.Restart();
                    var screen = Screen(top);
                    if (screen != shown)
                    {
                        Console.Write(shown = screen);
                    }
                }
            }
            catch (Exception e)
            {
                // A script's exception reaches here wrapped by reflection's Invoke, so its inner
                // message is printed and the loop goes on to the next line.
                Console.WriteLine((e.InnerException ?? e).Message);
            }
        }
    }

    // Calls a public method of one of the object's components, or sets a property, with the argument converted
    public static void Do(GameObject top, string line)
    {
        // A count of 3 keeps any spaces in the argument. For example, "Configuration/Name text a
        // b" splits into the path, "text" and "a b".
        var words = line.Split(' ', 3);
        var gameObject = Find(top, words[0]);
        // A line with a path but no member is reported as an unknown object, not as a missing
        // member.
        if (gameObject == null || words.Length < 2)
        {
            Console.WriteLine("No such object: " + words[0]);
            return;
        }

        var argument = words.Length > 2 ? words[2] : "";
        foreach (var component in gameObject.GetComponents<Component>())
        {
            // Components are searched in their order on the object, and the first match wins. On a
            // single component, a method of zero or one parameter is tried before a writable
            // property of the same name.
            var method = component.GetType().GetMethods().FirstOrDefault(m => m.Name == words[1] && m.GetParameters().Length <= 1);
            var property = component.GetType().GetProperty(words[1]);
            if (method != null)
            {
                // A method without parameters gets an empty array, so any argument is ignored. For
                // one parameter, "1" becomes the int 1, while "" to a numeric type throws a
                // FormatException that Main prints.
                method.Invoke(component, method.GetParameters().Select(p => Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
                return;
            }

            if (property != null && property.CanWrite)
            {
                property.SetValue(component, Convert.ChangeType(argument, property.PropertyType, CultureInfo.InvariantCulture));
                return;
            }
        }

        Console.WriteLine("No such member: " + words[1]);
    }

    // Names from the top separated by '/', a number picking a child by its index
    public static GameObject Find(GameObject top, string path)
    {
        foreach (var name in path.Split('/'))
        {
            var children = top.transform.Cast<Transform>().Select(child => child.gameObject);
            // A segment that parses as an integer is always taken as an index. An index past the
            // last child, or a name that matches no child, ends the search with null.
            top = int.TryParse(name, out var index) ? children.ElementAtOrDefault(index) : children.FirstOrDefault(child => child.name == name);
            if (top == null)
            {
                return null;
            }
        }

        return top;
    }

    // The active objects under the top, indented, each with its text or value
    public static string Screen(GameObject top, string indent = "")
    {
        var screen = "";
        foreach (Transform child in top.transform)
        {
            var gameObject = child.gameObject;
            if (gameObject.activeSelf)
            {
                // The first of a text, an input field's text or a dropdown's selected index is
                // shown. An object with none of these gets its name alone.
                var text = gameObject.GetComponent<TMP_Text>()?.text ?? gameObject.GetComponent<TMP_InputField>()?.text ?? gameObject.GetComponent<TMP_Dropdown>()?.value.ToString();
                // An inactive object is skipped with its whole subtree, even if its children are
                // themselves active.
                screen += indent + gameObject.name + (text == null ? "" : ": " + text) + "\n" + Screen(gameObject, indent + "  ");
            }
        }

        return screen;
    }
}
