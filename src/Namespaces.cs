// Sibling NOAH libraries that the sources import, none of whose types are used here
namespace NoahMQ { }
namespace LogProcLib { }
namespace CommonLib { }
namespace InputManager { }
namespace AADataLib { }
namespace ProgrammingCommonLib { }
namespace CommonUtil { }
namespace Common.Offers.Notstrom.NoahErrorDef { }
namespace NoahServerLib.Common.Way.Common.NoahHelper { }
