/*
 * Stores a named integer in PlayerPrefs and raises OnUpdate when the value changes.
 */
using System;
using UnityEngine;

public class IntValuePrefs
{
	private string _name;
	
	/// <summary>
	/// Instances start at zero until Load reads the stored value; Load does not raise OnUpdate.
	/// </summary>
	protected int _value;

	private int _prevVal;

	public event Action<int> OnUpdate;

	public IntValuePrefs( string name )
	{
		_name = name;
		
		Update();
	}

	public override string ToString()
	{
		return $"{_name}={_value}";
	}

	public void Load()
	{
		_value = PlayerPrefs.GetInt( _name, 0 );
	}

	private void Save()
	{
		PlayerPrefs.SetInt( _name, _value );
	}

	protected void Update()
	{
		OnUpdate?.Invoke( _value );
	}

	public int Value
	{
		get => _value;
		// PrevVal is overwritten on every set, even an unchanged one, but saving and notifying
		// happen only when the value differs.
		set
		{
			_prevVal = _value;
			_value = value;

			if ( _prevVal != value )
			{
				Save();
				OnUpdate?.Invoke( value );
			}
		}
	}

	public int PrevVal => _prevVal;

	public void Add( int val )
	{
		Value += val;
	}
}
