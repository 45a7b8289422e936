using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An inventory entry: icon, name, count, the equip sets it is in and the quick-slot mark.
/// </summary>
public class UIItem : MonoBehaviour
{
    [SerializeField] private Image icon;
    [SerializeField] private Text nameText;
    [SerializeField] private Text countText;
    [SerializeField] private Text setText;
    [SerializeField] private GameObject assignedMark;

    private bool[] equipped = new bool[(int)PlayerActor.EquipSet.Count];

    public void Set(Item.Stack stack)
    {
        icon.sprite = stack.item.GetIcon();
        nameText.text = stack.item.GetItemName();
        SetStackNum(stack.Num);
    }

    public void SetStackNum(int num)
    {
        countText.text = num.ToString();
    }

    public bool IsAssigned()
    {
        return assignedMark.activeSelf;
    }

    public void SetAssigned(bool assigned)
    {
        assignedMark.SetActive(assigned);
    }

    /// <summary>
    /// setText lists the set numbers, e.g. "1 3".
    /// </summary>
    public void SetEquip(PlayerActor.EquipSet set, bool equip)
    {
        equipped[(int)set] = equip;
        string sets = "";
        for (int i = 0; i < equipped.Length; ++i)
        {
            if (equipped[i])
            {
                sets += (i + 1) + " ";
            }
        }
        setText.text = sets.Trim();
    }
}
