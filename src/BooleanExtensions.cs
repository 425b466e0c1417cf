namespace RenviNex;

public static class BooleanExtensions
{
    /// <summary>
    /// Converte um boole para uma string
    /// </summary>
    /// <param name="b">Valor booleano</param>
    /// <param name="yes">Texto em caso de verdadeiro</param>
    /// <param name="no">Texto em caso de falso</param>
    /// <returns></returns>
    public static string FormatBool(this bool? b, string yes = "Sim", string no = "Não")
    {
        // A null value renders as an empty string, never as the yes or no text.
        if(b.HasValue)
        {
            return FormatBool(b.Value, yes, no);
        }
        else
        {
            return "";
        }
    }
    /// <summary>
    /// Converte um boole para uma string
    /// </summary>
    /// <param name="b">Valor booleano</param>
    /// <param name="yes">Texto em caso de verdadeiro</param>
    /// <param name="no">Texto em caso de falso</param>
    /// <returns></returns>
    public static string FormatBool(this bool b, string yes = "Sim", string no = "Não")
    {
        // The texts are returned as given, so passing null for yes or no yields null.
        if (b)
        {
            return yes;
        }
        else
        {
            return no;
        }
    }
}
