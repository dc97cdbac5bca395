/*
 * Confirmation panel for cancelling a ticket. UpdateTicketData stores the id, writes the prompt
 * and shows the panel. OK asks UIManager to delete that ticket and hides the panel; Cancel only
 * hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TicketCancelPanel : MonoBehaviour
{
    public Button okBtn;
    public Button cancelBtn;
    public Text ticketText;
    private string ticketID;

    private void Start()
    {
        // The id is read at click time, so OK always acts on the id last passed to
        // UpdateTicketData.
        okBtn.onClick.AddListener(() => { 
            UIManager.Instance.DeleteTicket(ticketID);
            EnablePanel(false);
        });
        cancelBtn.onClick.AddListener(() => { EnablePanel(false); });
    }

    internal void EnablePanel(bool e)
    {
        gameObject.SetActive(e);
    }

    public void UpdateTicketData(string ticketID)
    {
        this.ticketID = ticketID;
        ticketText.text = "Are You Sure you want to Cancel TicketID " + ticketID;
        EnablePanel(true);
    }
}
