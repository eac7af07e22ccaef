// Stand-in for the VoxelBusters plug-ins (and NPSDK): the namespaces the scripts import and use no member of.
namespace VoxelBusters.Utility { }
namespace VoxelBusters.UserInterface { }
namespace VoxelBusters.AssetPublishingKit { }
namespace NPSDK { }
