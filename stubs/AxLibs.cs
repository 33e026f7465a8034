// Stand-in: the ActiveX interop namespaces that ActiveXServer.cs imports and never calls.
namespace AxBSPXLib { }
namespace AxNISEC_SKSCXLib { }
