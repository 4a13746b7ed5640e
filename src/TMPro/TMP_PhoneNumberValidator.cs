/*
 * Formats digit input into a "(ddd) ddd-dddd" pattern as it is typed. Validate rejects non-digits.
 * It then runs through every index from 0 up to the current text length. Only the case equal to
 * that length appends the digit, together with any punctuation that belongs at that slot. Every
 * visited case overwrites pos, so the caret ends where the last one puts it. New input always goes
 * to the end of the text.
 */
namespace TMPro
{
    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {
            UnityEngine.Debug.Log("Trying to validate...");
            // Non-digits return char 0, which rejects them with text and pos unchanged.
            if (ch < '0' || ch > '9')
                return (char)0;
            
            // The length picks the slot the digit fills. For example, the 13-character "(123)
            // 456-789" hits case 13 and becomes "(123) 456-7890" with pos 14.
            int currentLength = text.Length;

            // Cases below currentLength only set pos, which later cases overwrite. Once the text
            // has 14 or more characters, no case edits it and pos ends at 14 from case 13.
            for (int i = 0; i < currentLength + 1; i++)
            {
                switch (i)
                {
                    // Empty text gets the opening parenthesis before the digit, so '5' gives "(5".
                    case 0:
                        if (i == currentLength)
                            text = "(" + ch;
                        pos = 2;
                        break;
                    // Text of length 1, such as a lone "(", simply gets the digit appended.
                    case 1:
                        if (i == currentLength)
                            text = text + ch;
                        pos = 2;
                        break;
                    case 2:
                        if (i == currentLength)
                            text = text + ch;
                        pos = 3;
                        break;
                    // The third area digit closes the group: "(12" plus '3' gives "(123) ", with
                    // the caret at 6 after the space.
                    case 3:
                        if (i == currentLength)
                            text = text + ch + ") ";
                        pos = 6;
                        break;
                    // Cases 4, 5 and 9 handle text that is missing its separator. For example,
                    // "(123" plus '4' becomes "(123) 4".
                    case 4:
                        if (i == currentLength)
                            text = text + ") " + ch;
                        pos = 7;
                        break;
                    case 5:
                        if (i == currentLength)
                            text = text + " " + ch;
                        pos = 7;
                        break;
                    case 6:
                        if (i == currentLength)
                            text = text + ch;
                        pos = 7;
                        break;
                    case 7:
                        if (i == currentLength)
                            text = text + ch;
                        pos = 8;
                        break;
                    // The sixth digit adds the dash: "(123) 45" plus '6' gives "(123) 456-" with
                    // pos 10.
                    case 8:
                        if (i == currentLength)
                            text = text + ch + "-";
                        pos = 10;
                        break;
                    case 9:
                        if (i == currentLength)
                            text = text + "-" + ch;
                        pos = 11;
                        break;
                    case 10:
                        if (i == currentLength)
                            text = text + ch;
                        pos = 11;
                        break;
                    case 11:
                        if (i == currentLength)
                            text = text + ch;
                        pos = 12;
                        break;
                    case 12:
                        if (i == currentLength)
                            text = text + ch;
                        pos = 13;
                        break;
                    case 13:
                        if (i == currentLength)
                            text = text + ch;
                        pos = 14;
                        break;
                }
            }

            // The digit is reported as accepted even when the text was already full and nothing
            // was appended.
            return ch;
        }
    }
}
