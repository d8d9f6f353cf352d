/*
 * Consumer content objects. The metaclass comes from the environment's system objects. Logins runs
 * a temporary query for Login objects whose consumer property equals this consumer's UID.
 */
namespace CYVIVEX.Kernel
{
	public class Consumer : CYVIVEX.Content.ContentClass
	{

		public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
		{
			return environment?.GetSystemMetaClass(SystemObjects.UBIKCONSUMER);
		}

		public virtual CYVIVEXClassList<Login> Logins
		{
			get
			{
				try
				{
					Query logins = Query.CreateTemporaryInstance(Environment, Login.SystemMetaClass(Environment));
					if (logins != null && Environment.TryGetSystemString(SystemStrings.CONSUMER, out string constant))
					{
						logins.AddPropertyFilter(true, constant, UID, false, "=", false);
						CYVIVEXClassList<BaseClass> results = logins.Evaluate();
						if (results != null)
						{
							return results.ConvertToLogin();
						}
					}
				}
				catch (System.Exception exc)
				{
					CYVIVEXKernel.LogException(170, this, exc);
				}
				// Returned when the query or the system string is unavailable, when evaluation
				// yields null, or after an exception is logged under code 170.
				return new CYVIVEXClassList<Login>();
			}
		}

	}

}
