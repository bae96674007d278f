/*
 * Wraps one entry of the theme list built from UI objects. The constructor scans the entry's
 * direct children by name prefix. It takes the name label's text, the select button with its first
 * child's Text and its Image, and the coins button with its first Text child. ChangeState sets how
 * the entry looks. Active and Select both show the select button with a different caption and
 * tint, and NeedCoins swaps to the coins button. SetCoins sets the price and its label.
 * CurrentState stays at its default, Active, until ChangeState is first called.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuTheme
{
    public enum States
    {
        Active,
        Select,
        NeedCoins
    }

    /// <summary>
    /// Iterating a Transform visits only its direct children. Deeper objects are never examined.
    /// </summary>
    public MenuTheme(Transform menuTheme)
    {
        foreach (Transform item in menuTheme)
        {
            // A child is used only if it also has the expected component. The implicit Unity bool
            // is false when GetComponent finds nothing.
            if (item.name.StartsWith("ThemeName") && item.GetComponent<Text>())
            {
                Name = item.GetComponent<Text>().text;
            }
            else if (item.name.StartsWith("BtnSelect") && item.GetComponent<Button>())
            {
                BtnSelect = item.gameObject;
                // Requires the select button to have at least one child, and takes the Text from
                // its first child.
                TxtInBtnSelect = item.GetChild(0).GetComponent<Text>();
                ImgBtnSelect = item.GetComponent<Image>();
            }
            else if (item.name.StartsWith("BtnCoinsNeed") && item.GetComponent<Button>())
            {
                BtnCoinsNeed = item.gameObject;
                foreach (Transform tr in item)
                {
                    Text txtInBtn = tr.GetComponent<Text>();
                    if (txtInBtn != null)
                    {
                        txtBtnCoins = txtInBtn;
                        break;
                    }
                }
                // Name may still be null here if the ThemeName child comes later in the hierarchy.
                if (txtBtnCoins == null)
                {
                    Debug.LogError("Can't find coins in " + Name);
                }
            }
        }
    }

    public GameObject BtnCoinsNeed { get; private set; }
    public GameObject BtnSelect { get; private set; }
    public Image ImgBtnSelect { get; private set; }
    public Text TxtInBtnSelect { get; private set; }
    /// <summary>
    /// Defaults to Active, the first enum value, until ChangeState is first called.
    /// </summary>
    public States CurrentState { get; private set; }
    public string Name { get; private set; }
    public int CoinsNeed { get; private set; }

    private Text txtBtnCoins;

    /// <summary>
    /// Tint of the select button in the Active state. The Select state uses white.
    /// </summary>
    private readonly Color32 colActiveBtn = new Color32(255, 205, 0, 255);
    private readonly Color32 colSelectBtn = Color.white;

    /// <summary>
    /// CoinsNeed is set even when no price label was found. MenuStateTheme compares coin counts
    /// against it.
    /// </summary>
    public void SetCoins(int value)
    {
        if (txtBtnCoins != null)
        {
            txtBtnCoins.text = string.Empty + value;
        }
        CoinsNeed = value;
    }

    /// <summary>
    /// BtnSelect and its caption and image are required in every state. BtnCoinsNeed is optional
    /// and checked for null, so entries without a price button still work.
    /// </summary>
    public void ChangeState(States state)
    {
        CurrentState = state;
        switch (state)
        {
            case States.Active:
                BtnSelect.SetActive(true);
                TxtInBtnSelect.text = "ACTIVE";
                ImgBtnSelect.color = colActiveBtn;
                if (BtnCoinsNeed != null)
                {
                    BtnCoinsNeed.SetActive(false);
                }
                break;
            case States.Select:
                BtnSelect.SetActive(true);
                TxtInBtnSelect.text = "SELECT";
                ImgBtnSelect.color = colSelectBtn;
                if (BtnCoinsNeed != null)
                {
                    BtnCoinsNeed.SetActive(false);
                }
                break;
            case States.NeedCoins:
                BtnSelect.SetActive(false);
                if (BtnCoinsNeed != null)
                {
                    BtnCoinsNeed.SetActive(true);
                }
                break;
            default:
                break;
        }
    }
}
