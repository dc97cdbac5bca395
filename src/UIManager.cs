using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the app's stored tickets: each id holds the stakes of the board it was bought with.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    public Dictionary<string, Dictionary<string, int>> tickets = new Dictionary<string, Dictionary<string, int>>();
    int lastTicketID;

    void Awake()
    {
        Instance = this;
    }

    internal void StoreTicket(Dictionary<string, int> seatBets)
    {
        lastTicketID++;
        tickets[lastTicketID.ToString()] = new Dictionary<string, int>(seatBets);
    }

    public void DeleteTicket(string ticketID)
    {
        tickets.Remove(ticketID);
    }
}
