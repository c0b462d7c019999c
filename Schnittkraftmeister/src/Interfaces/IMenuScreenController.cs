/*
 * Menu screen controller contract: adds navigation to game, scores, help and settings, plus like,
 * contact and website actions.
 */
using Schnittkraftmeister.Enums;

namespace Schnittkraftmeister.Interfaces
{
	public interface IMenuScreenController : IScreenController<MenuInterfaceElements>
	{
		void NavigateToGame();

		void NavigateToScores();

		void NavigateToHelp();

		void NavigateToSettings();

		void LikeSchnittkraftmeister();

		void ContactDevelopers();

		void OpenInstituteWebsite();

		void OpenUniversityWebsite();
	}
}
