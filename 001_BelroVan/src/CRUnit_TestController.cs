/*
 * Discovers test fixtures by reflection, runs their test methods, and turns each outcome into
 * console output and a result string. Fixtures are types marked CRTestFixture in any assembly
 * loaded into the current domain. Tests are the public methods of those types marked CRTest. Each
 * test method runs on a fresh instance built by Activator, so no instance state carries over
 * between tests. RunTest runs one named fixture and awaits async tests, while RunAllTests runs
 * every fixture and joins one line per test into its result.
 */
namespace BelroVan
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;

    public class CRUnit_TestController
    {
        public CRUnit_TestController()
        {

        }

        public void DeleteUnitTestDB()
        {
        }

        /// <summary>
        /// Returns the full names of the fixture types. These are the names RunTest expects,
        /// because it matches on FullName exactly and is case-sensitive.
        /// </summary>
        public List<string> GetTestFixtures()
        {
            List<string> testfixtures = new List<string>();
            IEnumerable<System.Type> fixturetypes = GetTypesWith<CRTestFixture>(false);
            foreach (Type testfixturetype in fixturetypes)
            {
                testfixtures.Add(testfixturetype.FullName);
            }
            return testfixtures;
        }

        /// <summary>
        /// Scans every type in every loaded assembly. The query is lazy, so it reruns on each
        /// enumeration and each caller rescans. Because inherit is false here, a subclass of a
        /// fixture counts only if it carries the attribute itself.
        /// </summary>
        private IEnumerable<System.Type> GetTypesWith<TAttribute>(bool inherit) where TAttribute : System.Attribute
        {
            return
                from a in AppDomain.CurrentDomain.GetAssemblies()
                from t in a.GetTypes()
                where t.IsDefined(typeof(TAttribute), inherit)
                select t;
        }
        /// <summary>
        /// GetMethods() with no flags returns public instance and static methods, including
        /// inherited public ones. A method counts only if CRTest is declared on it directly, not
        /// merely on a base method it overrides.
        /// </summary>
        private IEnumerable<System.Reflection.MethodInfo> GetMethods<TAttribute>(System.Type type) where TAttribute : System.Attribute
        {
            return
                from m in type.GetMethods()
                where m.IsDefined(typeof(TAttribute), false)
                select m;
        }

        /// <summary>
        /// testResult is overwritten for each method, so this returns the outcome of the last test
        /// run in the matching fixture. An unknown name, or a fixture with no tests, returns an
        /// empty string.
        /// </summary>
        public async Task<string> RunTest(string testName)
        {
            string testResult = "";
            IEnumerable<System.Type> fixturetypes = GetTypesWith<CRTestFixture>(false);
            foreach (System.Type testfixturetype in fixturetypes)
            {
                // Only run test fixture that matches the given name
                if (testfixturetype.FullName.Equals(testName))
                {
                    IEnumerable<System.Reflection.MethodInfo> methods = GetMethods<CRTest>(testfixturetype);
                    foreach (System.Reflection.MethodInfo method in methods)
                    {
                        Console.WriteLine("Class= " + testfixturetype.FullName + " Method = " + method.Name);
                        try
                        {
                            // Check to see if the method is async by looking at the static attributes.
                            // If its an async method, need to await.
                            bool isasync = method.GetCustomAttributes(typeof(AsyncStateMachineAttribute), false).Any();
                            // Each test method gets a new instance. A class without a public
                            // parameterless constructor throws here, outside the test body, and
                            // the final Exception catch records it.
                            object obj = Activator.CreateInstance(testfixturetype);
                            if (!isasync)
                            {
                                // Exceptions from a synchronous test come back wrapped in
                                // TargetInvocationException and are handled by the first catch.
                                method.Invoke(obj, null);
                            }
                            else
                            {
                                // An async method stores its exceptions in the returned Task, and
                                // await rethrows them unwrapped. An assertion failure here
                                // therefore lands in the CRUnitException catch, not the
                                // TargetInvocationException one.
                                await (Task)method.Invoke(obj, null);
                            }
                            Console.WriteLine("Test Succeeded");
                            testResult = "Test Succeeded";
                        }
                        catch (System.Reflection.TargetInvocationException e)
                        {
                            // Only a wrapped CRUnitException counts as an assertion failure. Any
                            // other inner exception is reported with the full text of the wrapping
                            // exception.
                            if (e.InnerException is CRUnitException)
                            {
                                Console.WriteLine("Test Failed: " + e.InnerException.Message + " at " + (e.InnerException as CRUnitException).ExceptionTag);
                                testResult = "Test Failed: " + e.InnerException.Message + " at " + (e.InnerException as CRUnitException).ExceptionTag;
                                // Since the first assertion failed, skip the rest of the test case
                                continue;
                            }
                            else
                            {
                                Console.WriteLine("Test Exception 2:" + e.ToString());
                                testResult = "Test Exception 2:" + e.ToString();
                            }

                        }
                        catch (CRUnitException e)
                        {
                            // Reached by assertion failures from awaited async tests, as explained
                            // above.
                            Console.WriteLine("Test Failed: " + e.Message + " at " + e.ExceptionTag);
                            testResult = "Test Failed: " + e.Message + " at " + e.ExceptionTag;
                        }
                        catch (Exception e)
                        {
                            // Catches failures outside the test body, such as instance creation,
                            // and non-assertion exceptions from awaited tests.
                            Console.WriteLine("Test Exception: " + e.ToString());
                            testResult = "Test Exception: " + e.ToString();
                        }

                    }
                }
            }
            return testResult;
        }

        /// <summary>
        /// Runs every CRTest method of every fixture and appends one line per test in the form
        /// "Test: &lt;fixture full name&gt;: &lt;outcome&gt;". Example: a fixture A.B with one
        /// passing test and one failing at tag "t1" gives "Test: A.B: Test Succeeded" and then
        /// "Test: A.B: Test Failed: &lt;message&gt; at t1", each ended by a newline. Lines name the
        /// fixture but not the method, so tests in the same fixture are told apart only by order.
        /// </summary>
        public string RunAllTests()
        {
            string testResult = "";
            IEnumerable<System.Type> fixturetypes = GetTypesWith<CRTestFixture>(false);
            foreach (System.Type testfixturetype in fixturetypes)
            {
                IEnumerable<System.Reflection.MethodInfo> methods = GetMethods<CRTest>(testfixturetype);
                foreach (System.Reflection.MethodInfo method in methods)
                {
                    Console.WriteLine("Class= " + testfixturetype.FullName + " Method = " + method.Name);
                    testResult = testResult + "Test: " + testfixturetype.FullName + ": ";
                    try
                    {
                        // Uses a new instance per method, as RunTest does, so earlier tests leave
                        // no instance state behind.
                        object obj = Activator.CreateInstance(testfixturetype);
                        method.Invoke(obj, null);
                        Console.WriteLine("Test Succeeded");
                        testResult += "Test Succeeded";
                    }
                    catch (System.Reflection.TargetInvocationException e)
                    {
                        if (e.InnerException is CRUnitException)
                        {
                            Console.WriteLine("Test Failed: " + e.InnerException.Message + " at " + (e.InnerException as CRUnitException).ExceptionTag);
                            testResult = testResult + "Test Failed: " + e.InnerException.Message + " at " + (e.InnerException as CRUnitException).ExceptionTag;
                        }
                        else
                        {
                            Console.WriteLine("Test Exception 2:" + e.ToString());
                            testResult = testResult + "Test Exception 2:" + e.ToString();
                        }

                    }
                    catch (CRUnitException e)
                    {
                        // Unlike the wrapped case above, this branch records the message without
                        // the tag.
                        Console.WriteLine("Test Failed: " + e.Message);
                        testResult = testResult + "Test Failed: " + e.Message;
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Test Exception: " + e.ToString());
                        testResult = testResult + "Test Exception: " + e.ToString();
                    }

                    testResult += "\n"; // Put each test result on a separate line
                }
            }
            return testResult;
        }
    }
}
