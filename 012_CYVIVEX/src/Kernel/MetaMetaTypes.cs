/*
 * Explicit values 0, 1, 2, 50 and 100; other integers name no member.
 */
namespace CYVIVEX.Kernel
{
  public enum MetaMetaTypes
  {
    MetaMetaClass = 0,
    MetaMetaPropertyClass = 1,
    MetaRelation = 2,
    SystemMetaClass = 50,
    PoolMetaClass = 100
  }
}
