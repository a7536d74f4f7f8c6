// A small working replacement of the Sixx framework, which can't be had: only what SpaceSomething calls.
namespace Sixx.Common.Model
{
    public record struct Size(int Width, int Height);
}
