/*
 * Wraps a device driver assembly. LoadAssembly loads the DLL, and Invoke then finds a public
 * method by name and argument count across the exported types and calls it either statically or on
 * one cached instance. Both methods return text instead of throwing: "Success" or the driver's own
 * result on success, an error message otherwise. LoadAssembly must therefore come first.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Common.InterfaceFile
{
    /// <summary>
    /// 加载设备驱动程序集（门锁、读卡器），按方法名调用其公开方法。
    /// 驱动方法的输入输出都通过参数数组传递，返回值为 "Success" 或错误说明。
    /// </summary>
    public class ProxyObject
    {
        private Assembly _assembly;
        private object _instance;

        /// <summary>
        /// 成功返回 "Success"，否则返回错误说明
        /// </summary>
        public string LoadAssembly(string path)
        {
            if (!File.Exists(path))
            {
                return "驱动文件不存在：" + path;
            }
            try
            {
                _assembly = Assembly.LoadFrom(path);
                // Loading a new assembly drops any instance created from the previous one.
                _instance = null;
                return "Success";
            }
            catch (Exception ex)
            {
                _assembly = null;
                return "驱动加载失败：" + ex.Message;
            }
        }

        /// <summary>
        /// 调用驱动中名为 methodName 的公开方法；未加载或找不到方法时返回错误说明
        /// </summary>
        public string Invoke(string methodName, object[] parameters)
        {
            if (_assembly == null)
            {
                return "驱动未加载";
            }
            try
            {
                MethodInfo method = null;
                foreach (Type type in _assembly.GetExportedTypes())
                {
                    // The first exported type with a match wins. Overloads are told apart only by
                    // parameter count, not by parameter types.
                    method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == parameters.Length);
                    if (method != null)
                    {
                        break;
                    }
                }
                if (method == null)
                {
                    return "驱动不支持：" + methodName;
                }
                object target = null;
                if (!method.IsStatic)
                {
                    // The instance is kept between calls and rebuilt only when the method belongs
                    // to another type, so driver state persists across calls. The declaring type
                    // needs a public parameterless constructor; otherwise the exception message is
                    // returned.
                    if (_instance == null || !method.DeclaringType.IsInstanceOfType(_instance))
                    {
                        _instance = Activator.CreateInstance(method.DeclaringType);
                    }
                    target = _instance;
                }
                object result = method.Invoke(target, parameters);
                return result == null ? string.Empty : result.ToString();
            }
            catch (TargetInvocationException ex)
            {
                // Exceptions thrown inside the driver arrive wrapped, so the inner message is
                // returned.
                return (ex.InnerException ?? ex).Message;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
