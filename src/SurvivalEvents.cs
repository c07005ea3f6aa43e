/*
 * Runs a timed random camp event. While EventLaunch is set, PeriodOfEvent counts down each frame.
 * When the timer runs out, it resets the timer, rolls an event and applies that event's losses.
 * RandomEventOnEnter picks Small or Huge, then a sub-event, and resets the other kind to None, so
 * CreateConditionsOfEvent applies at most one event. A roll can land on None, in which case
 * nothing happens.
 */
using UnityEngine;

public class SurvivalEvents : MonoBehaviour
{
	public enum TypeEvent
	{
		Small = 0,
		Huge,
	}
	public enum EnterEventSmall
	{
		None = 0,
		Rats,
		Birds,
		Insects
	}
	public enum EnterEventHuge
	{
		None = 0,
		Monkeys,
		Beavers
	}
	
	public TypeEvent currentEvent;
	public EnterEventSmall smallEvent;
	public EnterEventHuge hugeEvent;

	public bool EventLaunch;

	public float EventPeriod;
	/// <summary>
	/// Holds the time left before the next event. It starts at 0, so the first event fires on the
	/// first frame after EventLaunch is set.
	/// </summary>
	float _EventPeriod;

	
	void Update()
	{
		PeriodOfEvent();
	}

	public void RandomEventOnEnter()//On Enter the Camp
	{
		// Integer Random.Range excludes its maximum, so this picks 0 or 1 with equal chance. The
		// same pattern picks among all four small events, None included, and all three huge
		// events.
		currentEvent = (TypeEvent)Random.Range(0, System.Enum.GetNames(typeof(TypeEvent)).Length);
		if ((int)currentEvent == 0)
		{
			smallEvent = (EnterEventSmall)Random.Range(0, System.Enum.GetNames(typeof(EnterEventSmall)).Length);
			hugeEvent = EnterEventHuge.None;
		}
		 
		if (currentEvent == TypeEvent.Huge)
		{
			hugeEvent = (EnterEventHuge)Random.Range(0, System.Enum.GetNames(typeof(EnterEventHuge)).Length);
			smallEvent = EnterEventSmall.None;
		}
	}
	public void CreateConditionsOfEvent()//The Central Shedule Function
	{
		
		switch (smallEvent)
		{
			case EnterEventSmall.Birds:
				// Integer Range(5, 11) removes 5 to 10 units.
				PersonResources.DecResource(PersonResources.AvailibleResources.Food, Random.Range(5, 11));//Remove Food
				PersonResources.DecResource(PersonResources.AvailibleResources.Water, Random.Range(5, 11));//Remove Water
				break;

			case EnterEventSmall.Insects:
				PersonResources.DecResource(PersonResources.AvailibleResources.Food, Random.Range(5, 11));
				PersonResources.DecResource(PersonResources.AvailibleResources.BoiledWater, Random.Range(1, 6));
				PersonResources.DecResource(PersonResources.AvailibleResources.RoastedFood, Random.Range(1, 6));
				SleepPlace.GetDamage(50);
				break;
			case EnterEventSmall.Rats:
				PersonResources.DecResource(PersonResources.AvailibleResources.RoastedFood, Random.Range(1, 6));
				SleepPlace.GetDamage(50);
				break;
			case EnterEventSmall.None:
				break;
		}
		switch (hugeEvent)
		{
			case EnterEventHuge.Beavers:
				// Beavers damage the palisade first. If the palisade is broken they damage the
				// sleeping place instead, and they put out the fire only when both are broken.
				if (!PalisadeState.GetisBroken()) PalisadeState.GetDamage(20);
				else
					if (!SleepPlace.GetisBroken()) SleepPlace.GetDamage(20);
				else
					FireParametrs.SetIsFire(false);
				break;
			case EnterEventHuge.Monkeys:
				// Monkeys take one axe if there is one, otherwise one knife. Failing both, they
				// take 1 to 20 units of a random resource type, chosen without checking whether
				// any of it is held.
				if (PersonResources.GetResource(PersonResources.AvailibleResources.Axe) > 0)
				{

					PersonResources.DecResource(PersonResources.AvailibleResources.Axe, 1);
				}
				else if (PersonResources.GetResource(PersonResources.AvailibleResources.Knife) > 0)
				{
					PersonResources.DecResource(PersonResources.AvailibleResources.Knife, 1);
				}
				else
				{
					PersonResources.DecResource((PersonResources.AvailibleResources)Random.Range(0, System.Enum.GetNames(typeof(PersonResources.AvailibleResources)).Length), Random.Range(1, 21));
				}
				break;
			case EnterEventHuge.None:
				break;
		}
	}
	public void PeriodOfEvent()
	{
		if (EventLaunch)
		{
			_EventPeriod -= Time.deltaTime;
			// Any time past zero is discarded when the timer resets to the full period.
			if (_EventPeriod < 0.0f)
			{
				_EventPeriod = EventPeriod;
				RandomEventOnEnter();
				CreateConditionsOfEvent();
			}
		}

	}



}
