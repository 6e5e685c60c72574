using System.Runtime.InteropServices;

// 将 ComVisible 设置为 false 以使此程序集中的类型
// 对 COM 组件不可见。如果需要从 COM 访问此程序集中的类型，
// 请将此类型的 ComVisible 特性设置为 true。
[assembly: ComVisible(false)]
[assembly: Guid("2fc1fc6c-5e84-48bf-8d39-412d9b9789ca")]
