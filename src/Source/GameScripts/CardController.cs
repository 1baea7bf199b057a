/*
 * Keeps one card's game state and mirrors it into the Animator. Each property setter stores its
 * value and pushes it to the matching parameter, hashed once in the static fields, and the Card
 * setter also refreshes the CardDisplay. ResetCard frees the slot, clearing every flag and
 * dropping the card. A pointer click only raises OnSelect and leaves the response to the
 * subscriber.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class CardController : MonoBehaviour, IPointerClickHandler
{
    public enum eResult { None, Win, Lose }

    /// <summary>
    /// Hashing once when the class loads lets every setter pass an int id rather than a string.
    /// </summary>
    static int parameterPosition = Animator.StringToHash("Position");
    static int parameterShow = Animator.StringToHash("Show");
    static int parameterBattle = Animator.StringToHash("Battle");
    static int parameterFight = Animator.StringToHash("Fight");
    static int parameterStamp = Animator.StringToHash("Stamp");
    static int parameterHoverable = Animator.StringToHash("Hoverable");
    static int parameterResult = Animator.StringToHash("Result");

    [Header("References")]
    public Animator animator;
    public CardDisplay cardDisplay;

    public event Action<CardController> OnSelect;

    private Card card;
    private int position;
    private bool show, battle, fight, stamp, hoverable;
    private eResult result;

    public Card Card { get { return card; } set { card = value; cardDisplay.SetCard(value); } }
    /// <summary>0 or less: a free slot. 1: the selected card. 2 and above: the rest of the hand.</summary>
    public int Position { get { return position; } set { position = value; animator.SetInteger(parameterPosition, value); } }
    public bool Show { get { return show; } set { show = value; animator.SetBool(parameterShow, value); } }
    public bool Battle { get { return battle; } set { battle = value; animator.SetBool(parameterBattle, value); } }
    public bool Fight { get { return fight; } set { fight = value; animator.SetBool(parameterFight, value); } }
    public bool Stamp { get { return stamp; } set { stamp = value; animator.SetBool(parameterStamp, value); } }
    public bool Hoverable { get { return hoverable; } set { hoverable = value; animator.SetBool(parameterHoverable, value); } }
    /// <summary>
    /// Sent as an int: None is 0, Win is 1, Lose is 2.
    /// </summary>
    public eResult Result { get { return result; } set { result = value; animator.SetInteger(parameterResult, (int)value); } }

    /// <summary>
    /// Predicate for List Find and FindAll. It is true for any card in play, held or selected, by
    /// the Position rule above.
    /// </summary>
    public static bool FindActive(CardController controller)
    {
        return controller.Position > 0;
    }

    public static bool FindSelected(CardController controller)
    {
        return controller.Position == 1;
    }

    public void ResetCard()
    {
        Position = 0;
        // Setting null also blanks the name and stats through CardDisplay.
        Card = null;
        Show = Battle = Fight = Stamp = Hoverable = false;
        Result = eResult.None;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (OnSelect != null) OnSelect(this);
    }
}
