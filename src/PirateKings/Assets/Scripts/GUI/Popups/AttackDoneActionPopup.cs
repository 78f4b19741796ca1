/*
 * Animates the prize line of an attack-result popup. The amount counts past the target, back below
 * it and settles on it, then the text briefly grows and shrinks back. Each stage is chained with
 * Then, so it starts only when the previous one ends.
 */
using System;
using JellyTools.Logs;
using PirateKings.Assets.Scripts.Framework.Helpers;
using TMPro;
using UnityEngine;

namespace PirateKings.Assets.Scripts.GUI.Popups
{
	public class AttackDoneActionPopup : ButtonActionPopup
	{
		[SerializeField] private TextMeshProUGUI _whatWasDamagedMessageText;
		[SerializeField] private TextMeshProUGUI _wonPrizeTextText;
		[SerializeField, Range(.2f, 2f)] private float _run1Time = 1.2f;
		[SerializeField, Range(.2f, 2f)] private float _run2Time = 0.8f;
		[SerializeField, Range(.2f, 2f)] private float _run3Time = 1.0f;
		[SerializeField, Range(1f,1.5f)] private float _scaleFactor = 1.2f;
		[SerializeField, Range(.1f,.9f)] private float _firstStartMultiplier = .6f;
		[SerializeField, Range(1f,2f)] private float _firstToMultiplier = 1.2f;
		[SerializeField, Range(.1f,.9f)] private float _secondToMultiplier = .8f;
		[SerializeField, Range(.01f,.3f)] private float _scaleBumpTime = .2f;

		/// <summary>
		/// With the defaults the counting takes 1.2 + 0.8 + 1.0 seconds and the bump 0.2 + 0.2
		/// seconds; the last counting stage ends exactly on wonAmount.
		/// </summary>
		public void SetAttackData(string messageText, string damageText, int wonAmount)
		{
			_messageText.text = messageText;
			_whatWasDamagedMessageText.text = damageText;

			// For wonAmount 1000 the text runs 600→1200, 1200→800, 800→1000.
			var firstFrom = wonAmount * _firstStartMultiplier;
			var firstTo = wonAmount * _firstToMultiplier;
			var secondTo = wonAmount * _secondToMultiplier;

			ValueTweenHelper.Tween(firstFrom, firstTo, _run1Time, RunTextProgress)
				.Then(() => ValueTweenHelper.Tween(firstTo, secondTo, _run2Time, RunTextProgress))
				.Then(() => ValueTweenHelper.Tween(secondTo, wonAmount, _run3Time, RunTextProgress))
				.Then(() => ValueTweenHelper.Tween(1f,_scaleFactor, _scaleBumpTime, ScaleText))
				.Then(() => ValueTweenHelper.Tween(_scaleFactor, 1f, _scaleBumpTime, ScaleText))
				.Done();
		}

		/// <summary>
		/// Scales only x and y, from 1 up to _scaleFactor and back to 1.
		/// </summary>
		private void ScaleText(float scale)
		{
			_wonPrizeTextText.transform.localScale = new Vector3(scale, scale, 1f);
		}

		/// <summary>
		/// The cast truncates toward zero, so 812.7 shows as $812, with no group separators.
		/// </summary>
		private void RunTextProgress(float progress)
		{
			_wonPrizeTextText.text = $"${(int)progress}";
		}
	}
}
