/*
 * Counts actions in a row; the counter resets only after two ReportTurn calls with no ReportAction
 * between them.
 */
using UnityEngine;

public class TurnsCombo
{
    private int _counter;
    private bool _needReset;

    public int Counter { get { return _counter; } }

    public void ReportAction()
    {
        _counter++;
        _needReset = false;
    }

    public void ReportTurn()
    {
        if (_needReset)
        {
            _counter = 0;
        }
        else
        {
            _needReset = true;
        }
    }
}
