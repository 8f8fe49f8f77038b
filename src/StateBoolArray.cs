/*
 * Holds a bool array as a state variable that notifies StateManager subscribers whenever the array
 * is replaced, and converts it to and from a space-separated text form.
 */
using System;
using System.Text;

public class StateBoolArray : StateVariable
{
    protected bool[] m_value = new bool[0];

    public bool[] Value
    {
        get
        {
            return m_value;
        }
        set
        {
            // The array reference is stored as given, and subscribers are told once per
            // assignment, not per element.
            m_value = value;
            StateManager.NotifySubscribers(this);
        }
    }

    public override string Serialize()
    {
        StringBuilder stringBuilder = new StringBuilder();
        // All but the last element get a trailing space: {true, false} gives "True False", and an
        // empty array gives an empty string.
        for (int i = 0; i < m_value.Length - 1; i++)
        {
            stringBuilder.Append(m_value[i]);
            stringBuilder.Append(' ');
        }

        if (m_value.Length > 0)
        {
            stringBuilder.Append(m_value[m_value.Length - 1]);
        }

        return stringBuilder.ToString();
    }

    public override void Deserialize(string s)
    {
        if (s == string.Empty)
        {
            Value = new bool[0];
            return;
        }

        string[] tokens = s.Split(' ');
        bool[] values = new bool[tokens.Length];
        for (int i = 0; i < tokens.Length; i++)
        {
            values[i] = bool.Parse(tokens[i]);
        }

        Value = values;
    }

    public override void Reset()
    {
        Value = new bool[0];
    }
}
