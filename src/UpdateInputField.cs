using UnityEngine;
using UnityEngine.UI;

public class UpdateInputField : MonoBehaviour
{
	InputField IF;
	// Start is called before the first frame update
	void Start()
	{
		IF = GetComponent<InputField>();
		IF.onValidateInput += delegate (string input, int charIndex, char addedChar) { return MyValidate(addedChar); };
	}

	public char MyValidate(char charToValidate)
	{
		if (IF.name == "Username" || IF.name == "Password" || IF.name == "TestName" || IF.name == "Subject")
		{
			//check the added character
			if (!char.IsLetterOrDigit(charToValidate) && !char.IsWhiteSpace(charToValidate))
			{
				//if the value is false then set the character to null
				charToValidate = '\0';
			}

			//return the validated character
			return charToValidate;
		}
		else if (IF.name == "Attempts")
		{
			//check for a digit character
			if (!char.IsNumber(charToValidate))
			{
				//if the value is false then set the character to null
				charToValidate = '\0';
			}
		}
		else
		{
			if(charToValidate == '\t')
			{
				//tabs are not allowed, so set the character to null
				charToValidate = '\0';
			}
		}
		return charToValidate;

	}
}
