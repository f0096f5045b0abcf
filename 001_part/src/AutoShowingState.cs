/*
 * Three values, None, Open and Closed; None is the default, 0.
 */
using System;

[Serializable]
public enum AutoShowingState
{
	None,
	
	Open,
	
	Closed,
}
