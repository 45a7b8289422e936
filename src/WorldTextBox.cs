using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A text box above an anchor that types a dialogue line by line. The setters are called right
/// after Instantiate, before Start begins the typing.
/// </summary>
public class WorldTextBox : MonoBehaviour
{
    [SerializeField] private Text text;
    [SerializeField] private float charTime = 0.05f;
    [SerializeField] private float holdTime = 1.5f;
    [SerializeField] private float offset;
    [SerializeField] private bool destroyOnDialogueEnd = true;
    [SerializeField] private bool deactivateOnEnd = true;

    private GameObject anchor;
    private Dialogue dialogue;
    private bool finished;

    public void SetAnchor(GameObject anchorObject)
    {
        anchor = anchorObject;
    }

    public void SetDialogue(Dialogue newDialogue)
    {
        dialogue = newDialogue;
    }

    public void SetCharTime(float time)
    {
        charTime = time;
    }

    public void SetOffset(float newOffset)
    {
        offset = newOffset;
    }

    public void SetDestroyOnDialogueEnd(bool destroy)
    {
        destroyOnDialogueEnd = destroy;
    }

    public void SetDeactivateOnEnd(bool deactivate)
    {
        deactivateOnEnd = deactivate;
    }

    public bool HasFinished()
    {
        return finished;
    }

    private void Start()
    {
        StartCoroutine(TypeDialogue());
    }

    private void LateUpdate()
    {
        if (anchor)
        {
            transform.position = anchor.transform.position + Vector3.up * offset;
        }
    }

    /// <summary>
    /// One char every charTime, each full line held for holdTime; without end action the last line
    /// stays.
    /// </summary>
    private IEnumerator TypeDialogue()
    {
        string[] lines = dialogue.GetLines();
        for (int i = 0; i < lines.Length; ++i)
        {
            for (int c = 1; c <= lines[i].Length; ++c)
            {
                text.text = lines[i].Substring(0, c);
                yield return new WaitForSeconds(charTime);
            }

            yield return new WaitForSeconds(holdTime);
        }

        finished = true;
        if (destroyOnDialogueEnd)
        {
            Destroy(gameObject);
        }
        else if (deactivateOnEnd)
        {
            gameObject.SetActive(false);
        }
    }
}
