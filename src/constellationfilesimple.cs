/*
 * Supplies a constellation template as a 6 by 6 grid of zeros and ones; every call builds a new
 * array with identical contents.
 */
using UnityEngine;

public class ConstellationFileSimple
{
	public TextAsset[] m_templateFiles;
	
	public static int[,] getTemplateByName(string name)
	{
		return new int[,]
		                {
			                {0, 1, 0, 1, 0, 0},
			                {1, 0, 1, 0, 1, 0},
			                {1, 0, 1, 0, 1, 0},
			                {1, 0, 1, 0, 1, 0},
			                {0, 0, 0, 0, 0, 1},
			                {0, 0, 0, 1, 1, 0}
		                };
	}
}
