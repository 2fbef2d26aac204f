/*
 * Runs the octopus's turn by taking its tentacles one at a time and then repositioning them.
 * StartTurns sorts the tentacles and starts the sequence. Each call to MakeNextTurn moves to the
 * next tentacle. Once all tentacles have had a turn, the octopus frees their squares, grows by one
 * tentacle up to five, scatters all of them onto free squares and hands control back to the game
 * manager.
 */
using System.Collections.Generic;
using UnityEngine;

public class Octopus : SingletonMonobeh<Octopus>
{
	[SerializeField] private Tentacle _prefab;

	private int _currentIndex;

	private List<Tentacle> _tentakles = new List<Tentacle>();

	private int _maxTentacles = 5;

	public void StartTurns()
	{
		// List.Sort uses Tentacle's default comparer to set turn order.
		_tentakles.Sort();
		// Starting at -1 makes the first MakeNextTurn use index 0. With three tentacles, the calls
		// use indexes 0, 1 and 2, and the fourth call reaches 3 and ends the turn. With no
		// tentacles, the first call ends the turn at once.
		_currentIndex = -1;
		MakeNextTurn();
	}

	public void MakeNextTurn()
	{
		_currentIndex++;

		if ( _currentIndex >= _tentakles.Count ) OnTurnEnd();
		else _tentakles[_currentIndex].StartTurn();
	}

	private void OnTurnEnd()
	{
		// Squares are cleared before the new tentacle is added, so only tentacles already on the
		// board are visited.
		RemoveTentacles();
		AddTentacle();
		RandomlyPlaceTentacles();
		SingletonMonobeh<GameManager>.Instance.OctopusEndTurn();
	}

	private void RandomlyPlaceTentacles()
	{
		var squeres = SingletonMonobeh<Squares>.Instance;

		foreach ( var tentakle in _tentakles )
		{
			var square = squeres.GetRandomSquereWithoutTentacle();
			tentakle.SetSquere( square );
			square.SetTentacle( tentakle );
			tentakle.transform.position = square.Position;
			var rot = new Vector3( 0, Random.Range( 0, 360 ), 0 );
			tentakle.transform.eulerAngles = rot;
			tentakle.MakeUndamaged();
		}
	}

	private void AddTentacle()
	{
		if ( _tentakles.Count < _maxTentacles )
		{
			var t = Instantiate( _prefab, transform );
			_tentakles.Add( t );
			t.SetOctopus( this );
		}
		
	}

	private void RemoveTentacles()
	{
		foreach ( var t in _tentakles )
		{
			var s = t.Square;
			s.SetTentacle( null );
			t.SetSquere( null );
		}
	}

	public void ResetState()
	{
		RemoveTentacles();

		foreach ( var t in _tentakles )
		{
			Destroy( t.gameObject );
		}
		
		_tentakles.Clear();
	}
}
