/*
 * A list of interrogation questions that share one pack index, built by GangInterrogation from
 * consecutive data rows.
 */
using System;
using System.Collections.Generic;

public class GangInterrogationQuestionPack : List<GangInterrogationQuestion>
{
	public GangInterrogationQuestionPack()
	{
	}

	public int Index { get; set; }
}
