using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The choice board: a question and the answers A and B, whose buttons call TalkSys.ClickChoice_A
/// and ClickChoice_B.
/// </summary>
public class TalkBoard_Choice : MonoBehaviour
{
    public Text tQuestion;
    public Text tChoiceA;
    public Text tChoiceB;

    public void SetData(string question, string choiceA, string choiceB)
    {
        tQuestion.text = ShowText.processText(question);
        tChoiceA.text = ShowText.processText(choiceA);
        tChoiceB.text = ShowText.processText(choiceB);
    }

    public void SetVisible(bool visible)
    {
        gameObject.SetActive(visible);
    }
}
