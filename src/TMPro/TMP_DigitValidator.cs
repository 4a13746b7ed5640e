/*
 * Input validator that accepts only the characters 0 to 9.
 */
namespace TMPro
{
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            // Each accepted digit is appended to the end of the text whatever pos was, and the
            // caret moves by one.
            if (ch >= '0' && ch <= '9')
            {
                text += ch;
                pos += 1;
                return ch;
            }

            // Returning char 0 rejects the character and leaves text and pos unchanged.
            return (char)0;
        }
    }
}
