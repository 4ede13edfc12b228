// Stand-ins for Telbebex namespaces that the built files import without using any of their types (the
// originals can't be had). Each holds one empty internal class only so that its `using` compiles.
namespace Telbebex.CommonGUI { internal class Placeholder { } }
namespace Telbebex.CommonLibrary { internal class Placeholder { } }
namespace Telbebex.DBManager { internal class Placeholder { } }
namespace Telbebex.CommonControls.SearchControl { internal class Placeholder { } }
namespace Telbebex.DeviceManager { internal class Placeholder { } }
namespace Telbebex.MHostCLI { internal class Placeholder { } }
namespace Telbebex.Nomenclatures.CommonModule { internal class Placeholder { } }
