using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the image download behind a sum: the right answer opens imageLink, a wrong one asks again.
/// </summary>
public class MathProblem : MonoBehaviour
{
    public GameObject panel;
    public Text question;
    public InputField answer;
    public string imageLink;
    private int result;

    public void StartMathProblem()
    {
        int a = Random.Range(1, 10);
        int b = Random.Range(1, 10);
        result = a + b;
        question.text = a + " + " + b + " = ?";
        answer.text = "";
        ToggleMathProblem(true);
    }

    public void ToggleMathProblem(bool show)
    {
        panel.SetActive(show);
    }

    // Called by the panel's button.
    public void CheckAnswer()
    {
        int value;
        if (int.TryParse(answer.text, out value) && value == result)
        {
            Application.OpenURL(imageLink);
            ToggleMathProblem(false);
        }
        else
        {
            StartMathProblem();
        }
    }
}
