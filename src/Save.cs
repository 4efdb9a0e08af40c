/// <summary>
/// Holds per-class game statistics, one int array slot per class, in a serializable form for a save
/// file. The constructor sizes every array from ParameterControl's class count, records that count
/// in nofClasses and sets every counter to zero. SaveBinder restricts reading a save back: it
/// resolves only Save's full type name and throws for any other.
/// </summary>
[System.Serializable]
public class Save
{
    // Nombre de classes actuellement sauvegardées
    public int nofClasses;

    // Score de chaque classe
    public int[] highScore;
    public int[] maxGoodAns;
    public int[] maxGoodAnsInRow;
    public int[] maxWrongAns;
    public int[] maxWrongAnsInRow;

    /// <summary>
    /// Computed and Success counters come in pairs for each operation, indexed by the same class
    /// index as highScore.
    /// </summary>
    public int[] nbAdditionComputed;
    public int[] nbAdditionSuccess;
    public int[] nbSubstractionComputed;
    public int[] nbSubstractionSuccess;
    public int[] nbMultiplicationComputed;
    public int[] nbMultiplicationSuccess;
    public int[] nbDivisionComputed;
    public int[] nbDivisionSuccess;
    public int[] nofGameOver;

    public Save()
    {
        // Every array below uses this count, so a class index is valid from 0 to nofClasses minus
        // 1 in each of them.
        nofClasses = ParameterControl.instance.GetNofClasses();

        highScore = new int[nofClasses];

        maxGoodAns = new int[nofClasses];
        maxGoodAnsInRow = new int[nofClasses];
        maxWrongAns = new int[nofClasses];
        maxWrongAnsInRow = new int[nofClasses];
        nofGameOver = new int[nofClasses];

        nbAdditionComputed = new int[nofClasses];
        nbAdditionSuccess = new int[nofClasses];
        nbSubstractionComputed = new int[nofClasses];
        nbSubstractionSuccess = new int[nofClasses];
        nbMultiplicationComputed = new int[nofClasses];
        nbMultiplicationSuccess = new int[nofClasses];
        nbDivisionComputed = new int[nofClasses];
        nbDivisionSuccess = new int[nofClasses];

        for (int i = 0; i < nofClasses; i++)
        {
            highScore[i] = 0;
            maxGoodAns[i] = 0;
            maxGoodAnsInRow[i] = 0;
            maxWrongAns[i] = 0;
            maxWrongAnsInRow[i] = 0;
            nofGameOver[i] = 0;

            nbAdditionComputed[i] = 0;
            nbAdditionSuccess[i] = 0;
            nbSubstractionComputed[i] = 0;
            nbSubstractionSuccess[i] = 0;
            nbMultiplicationComputed[i] = 0;
            nbMultiplicationSuccess[i] = 0;
            nbDivisionComputed[i] = 0;
            nbDivisionSuccess[i] = 0;
        }
    }
}

/// <summary>
/// The save file's reader builds a Save alone: any other type written in the file is refused.
/// </summary>
public class SaveBinder : System.Runtime.Serialization.SerializationBinder
{
    public override System.Type BindToType(string assemblyName, string typeName)
    {
        // Only the type name is compared; assemblyName is not checked.
        if (typeName == typeof(Save).FullName)
            return typeof(Save);
        // The exception stops deserialization, so a file naming any other type is not loaded.
        throw new System.Runtime.Serialization.SerializationException("Type refusé dans la sauvegarde : " + typeName);
    }
}
