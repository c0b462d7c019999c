#pragma warning disable 1591

namespace Schnittkraftmeister.Android {
	
	
	/// <summary>
	///  Dieser Code wurde automatisch vom Ressourcen-Designer generiert.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}

		public static void UpdateIdValues() {
		}
		
		public partial class Attribute {
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public partial class Drawable {
			
			public const int credits_bg_plate = 2130771968;
			public const int credits_bg_plate_text = 2130771969;
			public const int credits_bt_contact = 2130771970;
			public const int credits_bt_contact_text = 2130771971;
			public const int credits_bt_institute = 2130771972;
			public const int credits_bt_university = 2130771973;
			public const int game_bg_stripe_left = 2130771974;
			public const int game_bg_stripe_middle = 2130771975;
			public const int game_bg_stripe_right = 2130771976;
			public const int game_bt_restart = 2130771977;
			public const int game_bt_scores = 2130771978;
			public const int game_example_placeholder = 2130771979;
			public const int game_hdg_game_over = 2130771980;
			public const int game_hdg_game_over_text = 2130771981;
			public const int game_img_clock = 2130771982;
			public const int game_img_correct_answer = 2130771983;
			public const int game_img_score = 2130771984;
			public const int game_img_time_bar = 2130771985;
			public const int game_img_wrong_answer = 2130771986;
			public const int game_intro = 2130771987;
			public const int help_brdr = 2130771988;
			public const int help_bt_ext_forces_active_text = 2130771989;
			public const int help_bt_ext_forces_text = 2130771990;
			public const int help_bt_int_forces_active_text = 2130771991;
			public const int help_bt_int_forces_text = 2130771992;
			public const int help_bt_rules_active_text = 2130771993;
			public const int help_bt_rules_text = 2130771994;
			public const int help_hdg_help = 2130771995;
			public const int help_hdg_help_text = 2130771996;
			public const int help_txt_ext_forces_part0 = 2130771997;
			public const int help_txt_ext_forces_part1 = 2130771998;
			public const int help_txt_int_forces_part0 = 2130771999;
			public const int help_txt_int_forces_part1 = 2130772000;
			public const int help_txt_int_forces_part2 = 2130772001;
			public const int help_txt_int_forces_part3 = 2130772002;
			public const int help_txt_int_forces_part4 = 2130772003;
			public const int help_txt_int_forces_part5 = 2130772004;
			public const int help_txt_int_forces_part6 = 2130772005;
			public const int help_txt_rules_part0 = 2130772006;
			public const int help_txt_rules_part1 = 2130772007;
			public const int help_txt_rules_part2 = 2130772008;
			public const int help_txt_rules_part3 = 2130772009;
			public const int help_txt_rules_part4 = 2130772010;
			public const int icon = 2130772011;
			public const int menu_bt_credits = 2130772012;
			public const int menu_bt_game = 2130772013;
			public const int menu_bt_game_text = 2130772014;
			public const int menu_bt_help = 2130772015;
			public const int menu_bt_help_text = 2130772016;
			public const int menu_bt_scores = 2130772017;
			public const int menu_bt_scores_text = 2130772018;
			public const int menu_bt_settings = 2130772019;
			public const int menu_hdg_schnittkraftmeister = 2130772020;
			public const int scores_brdr_personal_best = 2130772021;
			public const int scores_brdr_personal_best_text = 2130772022;
			public const int scores_brdr_scores = 2130772023;
			public const int scores_bt_achievements_active_text = 2130772024;
			public const int scores_bt_achievements_text = 2130772025;
			public const int scores_bt_delete_scores = 2130772026;
			public const int scores_bt_leaderboard_active_text = 2130772027;
			public const int scores_bt_leaderboard_text = 2130772028;
			public const int scores_hdg_scores = 2130772029;
			public const int scores_hdg_scores_text = 2130772030;
			public const int settings_beginner_mode_text = 2130772031;
			public const int settings_brdr_text_field = 2130772032;
			public const int settings_brdr_text_field_text = 2130772033;
			public const int settings_hdg_settings = 2130772034;
			public const int settings_hdg_settings_text = 2130772035;
			public const int shared_bg_desk = 2130772036;
			public const int shared_bg_dialog = 2130772037;
			public const int shared_bg_notepad = 2130772038;
			public const int shared_bt_back = 2130772039;
			public const int shared_bt_dialog_left = 2130772040;
			public const int shared_bt_dialog_right = 2130772041;
			public const int shared_bt_like = 2130772042;
			public const int shared_bt_like_text = 2130772043;
			public const int shared_checkbox_checked = 2130772044;
			public const int shared_checkbox_unchecked = 2130772045;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public partial class Id {
			
			public const int AchievementsActiveText = 2130837504;
			public const int AchievementsImageButton = 2130837505;
			public const int AchievementsLayout = 2130837506;
			public const int AlertDialogLayout = 2130837507;
			public const int AlertDialogLeftButton = 2130837508;
			public const int AlertDialogMessageText = 2130837509;
			public const int AlertDialogPaperImage = 2130837510;
			public const int AlertDialogRightButton = 2130837511;
			public const int BendingMomentsExampleTypeText = 2130837512;
			public const int BusyIndicator = 2130837513;
			public const int BusyIndicatorLayout = 2130837514;
			public const int CheckboxesLayout = 2130837515;
			public const int ContactButton = 2130837516;
			public const int Content = 2130837517;
			public const int ContentBorder = 2130837518;
			public const int ContentButtonsLayout = 2130837519;
			public const int ContentLayout = 2130837520;
			public const int ContentScrollView = 2130837521;
			public const int CreditsButton = 2130837522;
			public const int CreditsLayout = 2130837523;
			public const int CreditsLikeButton = 2130837524;
			public const int credits_plate = 2130837601;
			public const int credits_plate_text = 2130837602;
			public const int DegreeTextView = 2130837525;
			public const int DeleteScoresButton = 2130837526;
			public const int DescriptionTextView = 2130837527;
			public const int DesignationImage = 2130837528;
			public const int EnableBeginnerModeCheckboxButton = 2130837529;
			public const int EnableBeginnerModeCheckboxLayout = 2130837530;
			public const int EnableBeginnerModeTickImage = 2130837531;
			public const int EnableBeginnerModeTitleButton = 2130837532;
			public const int ExampleTypeText = 2130837533;
			public const int ExtForcesActiveText = 2130837534;
			public const int ExtForcesImageButton = 2130837535;
			public const int FirstCorrectionImage = 2130837536;
			public const int FirstFeedbackImage = 2130837537;
			public const int FirstOptionImage = 2130837538;
			public const int GameAchievementDescription = 2130837539;
			public const int GameAchievementImage = 2130837540;
			public const int GameAchievementLayout = 2130837541;
			public const int GameAchievementTitle = 2130837542;
			public const int GameButton = 2130837543;
			public const int GameButtonWrapper = 2130837544;
			public const int HeadingImage = 2130837545;
			public const int HeadingImageText = 2130837546;
			public const int HelpButton = 2130837547;
			public const int HelpButtonWrapper = 2130837548;
			public const int InstituteButton = 2130837549;
			public const int IntForcesActiveText = 2130837550;
			public const int IntForcesImageButton = 2130837551;
			public const int IntroImage = 2130837552;
			public const int LeaderboardActiveText = 2130837553;
			public const int LeaderboardImageButton = 2130837554;
			public const int LeaderboardLayout = 2130837555;
			public const int LeftOptionsBufferView = 2130837556;
			public const int LeftStripeImage = 2130837557;
			public const int LevelAchievementDescription = 2130837558;
			public const int LevelAchievementImage = 2130837559;
			public const int LevelAchievementLayout = 2130837560;
			public const int LevelAchievementTitle = 2130837561;
			public const int LikeButton = 2130837562;
			public const int MiddleStripeImage = 2130837563;
			public const int NameTextField = 2130837564;
			public const int NameTextFieldBorder = 2130837565;
			public const int NameTextFieldBorderText = 2130837566;
			public const int NotepadImage = 2130837567;
			public const int NotepadLayout = 2130837568;
			public const int NotepadPlaceholderLayout = 2130837569;
			public const int OptionsLayout = 2130837570;
			public const int OptionsScrollView = 2130837571;
			public const int PersonalBestBorder = 2130837572;
			public const int PersonalBestBorderText = 2130837573;
			public const int PersonalBestTextView = 2130837574;
			public const int ProgressText = 2130837575;
			public const int RestartButton = 2130837576;
			public const int RightOptionsBufferView = 2130837577;
			public const int RightStripeImage = 2130837578;
			public const int RulesActiveText = 2130837579;
			public const int RulesImageButton = 2130837580;
			public const int ScoreIconImage = 2130837581;
			public const int ScoresBorderImage = 2130837583;
			public const int ScoresButton = 2130837584;
			public const int ScoresButtonWrapper = 2130837585;
			public const int ScoreText = 2130837582;
			public const int ScreenHeading = 2130837586;
			public const int ScreenHeadingLayout = 2130837587;
			public const int SecondCorrectionImage = 2130837588;
			public const int SecondFeedbackImage = 2130837589;
			public const int SecondOptionImage = 2130837590;
			public const int SettingsButton = 2130837591;
			public const int ShearForcesExampleTypeText = 2130837592;
			public const int StatusLayout = 2130837593;
			public const int TensionForcesExampleTypeText = 2130837594;
			public const int ThirdCorrectionImage = 2130837595;
			public const int ThirdFeedbackImage = 2130837596;
			public const int ThirdOptionImage = 2130837597;
			public const int ThumbnailImageView = 2130837598;
			public const int TimeIndicator = 2130837599;
			public const int UniversityButton = 2130837600;
			public const int AbortGameDialogRelativeLayout = 2130837603;
			public const int AchievementsButton = 2130837604;
			public const int AchievementsButtonActiveState = 2130837605;
			public const int AlertDialog = 2130837606;
			public const int AlertDialogBackground = 2130837607;
			public const int AlertDialogCancelButton = 2130837608;
			public const int AlertDialogConfirmButton = 2130837609;
			public const int AlertDialogMessageTextView = 2130837610;
			public const int AlertDialogWindowImageView = 2130837611;
			public const int AllLevelsCompletedAchievementLayout = 2130837612;
			public const int AllLevelsCompletedImageView = 2130837613;
			public const int BendingMomentsExampleTypeTextView = 2130837614;
			public const int BusyIndicatorProgressBar = 2130837615;
			public const int busyIndicatorProgressBar = 2130837616;
			public const int ContentButtons = 2130837617;
			public const int CreditsTextView = 2130837618;
			public const int DesignationImageView = 2130837619;
			public const int DeveloperTextView = 2130837620;
			public const int enableBeginnerModeCheckboxButton = 2130837621;
			public const int enableBeginnerModeTickImage = 2130837622;
			public const int enableBeginnerModeTitleButton = 2130837623;
			public const int ExampleTypeRelativeLayout = 2130837624;
			public const int FirstCorrectionImageView = 2130837625;
			public const int FirstOptionImageView = 2130837626;
			public const int FirstOptionSelectionFeedbackImageView = 2130837627;
			public const int FirstOptionSpaceLayout = 2130837628;
			public const int GameOverHeadingImageView = 2130837629;
			public const int helpScreenContentBorderImageView = 2130837630;
			public const int helpScreenContentButtonsLinearLayout = 2130837631;
			public const int helpScreenContentLinearLayout = 2130837632;
			public const int helpScreenContentScrollView = 2130837633;
			public const int helpScreenExternalForcesButton = 2130837634;
			public const int helpScreenExternalForcesButtonActiveImageView = 2130837635;
			public const int helpScreenHeadingImageView = 2130837636;
			public const int helpScreenInternalForcesButton = 2130837637;
			public const int helpScreenInternalForcesButtonActiveImageView = 2130837638;
			public const int helpScreenRulesButton = 2130837639;
			public const int helpScreenRulesButtonActiveImageView = 2130837640;
			public const int IntroImageView = 2130837641;
			public const int LeaderboardButton = 2130837642;
			public const int LeaderboardButtonActiveState = 2130837643;
			public const int LevelCompletedAchievementDescriptionTextView = 2130837644;
			public const int LevelCompletedAchievementImageView = 2130837645;
			public const int LevelCompletedAchievementLayout = 2130837646;
			public const int LevelCompletedAchievementTitleTextView = 2130837647;
			public const int Notepad = 2130837648;
			public const int PersonalBestLabel = 2130837649;
			public const int PersonalBestValueLabel = 2130837650;
			public const int playerNameLabel = 2130837651;
			public const int playerNameLabelBorder = 2130837652;
			public const int ProgressTextView = 2130837653;
			public const int RelativeLayout = 2130837654;
			public const int relativeLayout = 2130837655;
			public const int ScoreTextView = 2130837656;
			public const int SecondCorrectionImageView = 2130837657;
			public const int SecondOptionImageView = 2130837658;
			public const int SecondOptionSelectionFeedbackImageView = 2130837659;
			public const int SecondOptionSpaceLayout = 2130837660;
			public const int settingsImageView = 2130837661;
			public const int settingsOptionsContainer = 2130837662;
			public const int settingsPlayerNameTextField = 2130837663;
			public const int ShearForcesExampleTypeTextView = 2130837664;
			public const int TensionForcesExampleTypeTextView = 2130837665;
			public const int ThirdCorrectionImageView = 2130837666;
			public const int ThirdOptionImageView = 2130837667;
			public const int ThirdOptionSelectionFeedbackImageView = 2130837668;
			public const int Thumbnail = 2130837669;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public partial class Layout {
			
			public const int Game = 2130903040;
			public const int Help = 2130903041;
			public const int HelpExtForces = 2130903042;
			public const int HelpIntForces = 2130903043;
			public const int HelpRules = 2130903044;
			public const int Menu = 2130903045;
			public const int Scores = 2130903046;
			public const int ScoresAchievementRow = 2130903047;
			public const int ScoresLeaderboardRow = 2130903048;
			public const int Settings = 2130903049;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class String {
			
			public const int app_name = 2130968576;
			public const int game_abort_game_message = 2130968577;
			public const int game_abort_game_negative = 2130968578;
			public const int game_abort_game_positive = 2130968579;
			public const int game_achievement_description = 2130968580;
			public const int game_achievement_title = 2130968581;
			public const int language_code = 2130968582;
			public const int level_achievement_title_format = 2130968583;
			public const int scores_delete_results_message = 2130968584;
			public const int scores_delete_results_negative = 2130968585;
			public const int scores_delete_results_positive = 2130968586;
			public const int shared_report_exception_message = 2130968587;
			public const int shared_report_exception_negative = 2130968588;
			public const int shared_report_exception_positive = 2130968589;
			public const int shared_report_exception_title = 2130968590;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public partial class Style {
			
			public const int AppBaseTheme = 2131034112;
			public const int AppTheme = 2131034113;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
