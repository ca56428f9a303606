/*
 * Confirmation dialog: ShowInfo stores optional confirm and cancel callbacks. Each button runs its
 * own callback at most once, clears it, then closes the window.
 */
using System;
using UnityEngine;

public class PanelComfirmController : BaseWin
{

	private Action _actionComfirm;
	private Action _actionCancel;

	public void ShowInfo(Action comfirm = null,Action cancel = null)
	{
		_actionComfirm = comfirm;
		_actionCancel = cancel;
	}

	public void OnClickComfirm()
	{
		if(_actionComfirm != null)
		{
			_actionComfirm();
			_actionComfirm = null;
		}

		CloseOwn();
	}

	public void OnClickCancel()
	{
		if(_actionCancel != null)
		{
			_actionCancel();
			_actionCancel = null;
		}
		
		CloseOwn();
	}
}
