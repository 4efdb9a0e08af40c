/*
 * Holds six difficulty presets of arithmetic ranges and selects the one a game uses. Awake
 * registers the shared instance and builds the presets. Start then copies the preset matching
 * ParameterControl's chosen level index into classParamsUsed, and other scripts read that field or
 * look presets up by index. Each nested ClassParameters object stores a minimum and maximum per
 * operation and enables an operation only when both of its bounds are nonzero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class ClassInfo : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake to run; a later copy destroys its own GameObject. The lookup methods
    /// below read presets through this reference rather than through this.
    /// </summary>
    public static ClassInfo instance;

    public ClassParameters YEAR1;
    public ClassParameters YEAR2;
    public ClassParameters YEAR3;
    public ClassParameters YEAR4;
    public ClassParameters YEAR5;
    public ClassParameters YEAR6;

    /// <summary>
    /// ClassParameters is a class, so this field shares its object with the chosen YEAR field, and
    /// later edits to that preset, such as new names, show through it.
    /// </summary>
    public ClassParameters classParamsUsed;

    private void Awake()
    {
        // instance management
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        // Each preset is given as name, opRange, then the minimum and maximum for addition,
        // subtraction, multiplication and division. A zero bound turns that operation off, so CP
        // allows addition only, CE1 adds subtraction, CE2 adds multiplication, and CM1 onward
        // allow all four.
        YEAR1 = new ClassParameters("CP", 1,
                                    3, 15,
                                    0, 0,
                                    0, 0,
                                    0, 0);

        YEAR2 = new ClassParameters("CE1", 2,
                                    6, 20,
                                    5, 15,
                                    0, 0,
                                    0, 0);

        YEAR3 = new ClassParameters("CE2", 3,
                                    15, 30,
                                    15, 25,
                                    3, 10,
                                    0, 0);

        YEAR4 = new ClassParameters("CM1", 4,
                                    20, 50,
                                    20, 50,
                                    8, 10,
                                    10, 30);

        YEAR5 = new ClassParameters("CM2", 4,
                                    50, 100,
                                    50, 100,
                                    10, 12,
                                    20, 50);

        YEAR6 = new ClassParameters("+-x", 4,
                                    100, 500,
                                    200, 1000,
                                    10, 15,
                                    50, 100);
    }

    private void Start()
    {
        // Runs after every Awake, so the presets already exist here; ParameterControl.instance
        // must be set by then.
        SetNewClassParams(ParameterControl.instance.GetChoosenLevelIndex());
    }

    /// <summary>
    /// Maps 0 to YEAR1 through 5 to YEAR6, and any other value, such as -1 or 6, to YEAR1. For
    /// example, 2 selects CE2, with addition from 15 to 30 and division off.
    /// </summary>
    public void SetNewClassParams(int classe)
    {
        if (classe == 0)
            classParamsUsed = instance.YEAR1;
        else if (classe == 1)
            classParamsUsed = instance.YEAR2;
        else if (classe == 2)
            classParamsUsed = instance.YEAR3;
        else if (classe == 3)
            classParamsUsed = instance.YEAR4;
        else if (classe == 4)
            classParamsUsed = instance.YEAR5;
        else if (classe == 5)
            classParamsUsed = instance.YEAR6;
        else
            classParamsUsed = instance.YEAR1;
    }

    /// <summary>
    /// Same mapping as SetNewClassParams, but it only returns the preset and leaves classParamsUsed
    /// as it is.
    /// </summary>
    public ClassParameters GetClassParams(int classe)
    {
        if (classe == 0)
            return instance.YEAR1;
        else if (classe == 1)
            return instance.YEAR2;
        else if (classe == 2)
            return instance.YEAR3;
        else if (classe == 3)
            return instance.YEAR4;
        else if (classe == 4)
            return instance.YEAR5;
        else if (classe == 5)
            return instance.YEAR6;
        return instance.YEAR1;
    }

    /// <summary>
    /// Takes YEAR1 through YEAR5's names from LanguageControl's current strings; YEAR6 keeps the
    /// name given in Awake.
    /// </summary>
    public void UpdateClassNames()
    {
        YEAR1.ClassName = LanguageControl.instance.Niveau1;
        YEAR2.ClassName = LanguageControl.instance.Niveau2;
        YEAR3.ClassName = LanguageControl.instance.Niveau3;
        YEAR4.ClassName = LanguageControl.instance.Niveau4;
        YEAR5.ClassName = LanguageControl.instance.Niveau5;
    }

    // Class definition
    public class ClassParameters
    {
        // Class Name
        public string ClassName;
        // Supported operations
        public int OperationTypeRange;
        // Operation parameters
        // Addition : A + B
        public int AddMinRange;
        public int AddMaxRange;
        // Substraction : A - B
        public int SubMinRange;
        public int SubMaxRange;
        // Multiplication : A x B
        public int MultMinRange;
        public int MultMaxRange;
        // Division : A ÷ B
        public int DivMinRange;
        public int DivMaxRange;
        // Operation bool
        public bool bAddition;
        public bool bSubstraction;
        public bool bMultiplication;
        public bool bDivision;

        /// <summary>
        /// Every operation starts enabled and is switched off when either of its bounds is zero, so
        /// YEAR1's addition range of 3 to 15, with zeros elsewhere, leaves only bAddition true.
        /// </summary>
        public ClassParameters(string name, int opRange,
                               int addMin, int addMax,
                               int subMin, int subMax,
                               int multMin, int multMax,
                               int divMin, int divMax)
        {
            ClassName = name;

            OperationTypeRange = opRange;

            AddMinRange = addMin;
            AddMaxRange = addMax;
            SubMinRange = subMin;
            SubMaxRange = subMax;
            MultMinRange = multMin;
            MultMaxRange = multMax;
            DivMinRange = divMin;
            DivMaxRange = divMax;

            bAddition = true;
            bSubstraction = true;
            bMultiplication = true;
            bDivision = true;

            if (AddMinRange == 0 || AddMaxRange == 0)
            {
                bAddition = false;
            }
            if (SubMinRange == 0 || SubMaxRange == 0)
            {
                bSubstraction = false;
            }
            if (MultMinRange == 0 || MultMaxRange == 0)
            {
                bMultiplication = false;
            }
            if (DivMinRange == 0 || DivMaxRange == 0)
            {
                bDivision = false;
            }
        }
    }
}
