// Stand-in for the Kongregate site's stats service (KongregateAPI): a game run outside the site is
// not connected; submitted stats are kept and printed.
using System.Collections.Generic;

public class KongregateAPI
{
    public static KongregateAPI Instance { get; } = new KongregateAPI();

    /// <summary>Host side: true only where the host is the Kongregate site.</summary>
    public bool IsConnected { get; set; }

    private readonly Dictionary<string, int> Stats = new Dictionary<string, int>();

    public void SubmitStats(string statName, int value)
    {
        Stats[statName] = value;
        UnityEngine.Debug.Log("Kongregate: stat " + statName + " = " + value);
    }
}
