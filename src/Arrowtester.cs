/*
 * Builds a multicast delegate from Sum and Subtract when the component starts, then removes both
 * again, so the null check skips the call and neither method logs anything.
 */
using UnityEngine;
public class Arrowtester : MonoBehaviour
{
    int t;
    delegate int MyFunction1(int a, int b);

    MyFunction1 f1;
    // Use this for initialization
    void Start()
    {
        f1 += new MyFunction1(Sum);
        f1 += new MyFunction1(Subtract);

        // Removal matches by target and method, so these new instances take out the ones added
        // above, leaving f1 null.
        f1 -= new MyFunction1(Sum);
        f1 -= new MyFunction1(Subtract);



        // Invoking a null delegate would throw, so this guard is needed.
        if (f1 != null)
            f1(10, 6);
    }

    // Update is called once per frame
    void Update()
    {

    }
    private void LateUpdate()
    {

    }


    int Sum(int a, int b)
    {
        Debug.Log("Sum" + (a + b));
        return a + b;
    }
    int Subtract(int a, int b)
    {
        Debug.Log("Subtract" + (a - b));

        return a - b;
    }



}
