/*
 * Contract for receiving positive and negative alert button clicks, each with a string.
 */
using System;
using UnityEngine;

public interface IAlertViewListener
{
	void onAlertButtonClicked(String s);
	void onAlertNegativeButtonClicked(String s);
}
