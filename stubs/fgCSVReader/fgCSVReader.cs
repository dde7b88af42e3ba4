// Stand-in for the fgCSVReader snippet (not vendored here): a CSV parser calling back once per line.
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Fields are split by commas. A field in double quotes may hold commas and line breaks, and ""
/// inside it is one quote. Lines end with LF, CRLF or CR. Every line is passed, the first one
/// too, except empty lines; line indexes count the lines passed, from 0.
/// </summary>
public class fgCSVReader
{
    public delegate void ReadLineDelegate(int lineIndex, List<string> line);

    public static void LoadFromString(string text, ReadLineDelegate lineReader)
    {
        if (text == null)
        {
            return;
        }

        List<string> line = new List<string>();
        StringBuilder field = new StringBuilder();
        bool inQuotes = false;
        bool lineHasContent = false;
        int lineIndex = 0;
        int i = 0;

        // The text may start with a byte order mark.
        if (text.Length > 0 && text[0] == '\uFEFF')
        {
            i = 1;
        }

        for (; i < text.Length; i++)
        {
            char c = text[i];
            if (inQuotes)
            {
                if (c == '"')
                {
                    if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else
                    {
                        inQuotes = false;
                    }
                }
                else
                {
                    field.Append(c);
                }
            }
            else if (c == '"')
            {
                inQuotes = true;
                lineHasContent = true;
            }
            else if (c == ',')
            {
                line.Add(field.ToString());
                field.Length = 0;
                lineHasContent = true;
            }
            else if (c == '\r' || c == '\n')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                {
                    i++;
                }
                EndLine(line, field, ref lineHasContent, ref lineIndex, lineReader);
                line = new List<string>();
            }
            else
            {
                field.Append(c);
                lineHasContent = true;
            }
        }
        EndLine(line, field, ref lineHasContent, ref lineIndex, lineReader);
    }

    private static void EndLine(List<string> line, StringBuilder field, ref bool lineHasContent, ref int lineIndex, ReadLineDelegate lineReader)
    {
        if (!lineHasContent)
        {
            return;
        }
        line.Add(field.ToString());
        field.Length = 0;
        lineHasContent = false;
        lineReader(lineIndex, line);
        lineIndex++;
    }
}
