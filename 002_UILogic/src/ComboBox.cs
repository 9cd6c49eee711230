using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A drop-down list: the header shows the chosen item; clicking the header opens or closes the
/// panel of items, and clicking an item chooses it and closes the panel.
/// </summary>
public class ComboBox : MonoBehaviour
{
    public enum PanelState
    {
        Close,
        Open,
    }

    /// <summary>
    /// One entry of the list (the header is one too).
    /// </summary>
    [System.Serializable]
    public class Item
    {
        public GameObject gameObject;
        public Text textComponent;
        public Button buttonComponent;
        public int value;
    }

    public Item header;
    public GameObject panel;
    public Transform itemRoot;
    public GameObject itemTemplate;
    public List<Item> items = new List<Item>();

    private PanelState mState = PanelState.Close;
    private Item mSelected;

    public PanelState state
    {
        get { return mState; }
        set
        {
            mState = value;
            if (panel != null)
            {
                panel.SetActive(mState == PanelState.Open);
            }
        }
    }

    public Item selected
    {
        get { return mSelected; }
        set
        {
            mSelected = value;
            if (mSelected != null && header != null && header.textComponent != null && mSelected.textComponent != null)
            {
                header.textComponent.text = mSelected.textComponent.text;
            }
        }
    }

    private void Awake()
    {
        if (header != null && header.buttonComponent != null)
        {
            header.buttonComponent.onClick.AddListener(() =>
            {
                state = mState == PanelState.Open ? PanelState.Close : PanelState.Open;
            });
        }
        state = PanelState.Close;
    }

    /// <summary>
    /// Adds an entry with this text and value at the end of the list.
    /// </summary>
    public Item AddItem(string text, int value)
    {
        GameObject obj = Instantiate(itemTemplate, itemRoot, false);
        obj.SetActive(true);
        Item item = new Item();
        item.gameObject = obj;
        item.textComponent = obj.GetComponentInChildren<Text>();
        item.buttonComponent = obj.GetComponent<Button>();
        item.value = value;
        if (item.textComponent != null)
        {
            item.textComponent.text = text;
        }
        if (item.buttonComponent != null)
        {
            item.buttonComponent.onClick.AddListener(() =>
            {
                selected = item;
                state = PanelState.Close;
            });
        }
        items.Add(item);
        return item;
    }
}
