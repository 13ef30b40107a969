/*
 * Holds the folder the Excel sources are read from and the output folder for generated assets.
 */
using UnityEngine;

public class ExcelConfig
{
    public static readonly string excelsFolderPath = Application.dataPath + "/Excel/"; 
    public static readonly string assetPath = "Assets/Resources/DataAssets/"; 
}
