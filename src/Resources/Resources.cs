// The global namespace that Configuration/ProfileDocument.cs imports; no type of it is used.
namespace Resources
{
}
