/*
 * Contract for the special-wheel tutorial: decide from the login answer when it plays, then play
 * it and call back.
 */
using System;

namespace PirateKings.Assets.Scripts.Framework.Controllers.SpecialWheel
{
    public interface ISpecialWheelTutorialController
    {
        SpecialWheelTutorialInitalizationType InitializeTutorial(LoginResponse loginResponse);
        void PlaySpecialWheelTutorial(Action callback);
    }
}
