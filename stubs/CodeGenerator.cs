// Stand-in for the code generator's support namespace CodeGenerator: the base interface of generated
// service proxies. Nothing calls a member through it, so it declares none.
namespace CodeGenerator
{
    public interface IServiceObject
    {
    }
}
