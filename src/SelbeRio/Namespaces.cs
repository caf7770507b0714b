// Namespaces that the game scripts import without using a type from them.
namespace SelbeRio.Animations { }
namespace SelbeRio.BoardUtil { }
namespace SelbeRio.Debug { }
namespace SelbeRio.DownloadUtil { }
namespace SelbeRio.Flow { }
namespace SelbeRio.GameData { }
namespace SelbeRio.GameUtil.ImageAssociation { }
namespace SelbeRio.Game_Util { }
namespace SelbeRio.Localization { }
namespace SelbeRio.Logging { }
namespace SelbeRio.Messaging { }
namespace SelbeRio.ScoreUtil { }
namespace SelbeRio.Util { }
