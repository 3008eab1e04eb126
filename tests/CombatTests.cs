using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
    static GameObject Car(string name, Vector3 at)
    {
        var car = new GameObject(name) { tag = "Vehicle" };
        car.transform.position = at;
        car.AddComponent<BoxCollider>();
        car.AddComponent<Rigidbody>();
        car.AddComponent<VehicleControl>();
        car.AddComponent<AIVehicle>();
        car.AddComponent<CarComponents>();
        car.AddComponent<DestroyGameObject>();
        car.AddComponent<AddExplotionEffectScript>();
        return car;
    }

    [Fact]
    public void ExplodeSwitchesOffAndPushesVehiclesInRadiusOnce()
    {
        GameObject near = null, far = null;
        RoboWrapperScript robot = null;
        Engine.Build(() =>
        {
            robot = new GameObject("Robot").AddComponent<RoboWrapperScript>();
            near = Car("Near", new Vector3(0, 0, 3));
            far = Car("Far", new Vector3(0, 0, 30));
        });
        robot.Explode();
        Assert.False(near.GetComponent<VehicleControl>().enabled);
        Assert.False(near.GetComponent<DestroyGameObject>().enabled);
        Vector3 pushed = near.GetComponent<Rigidbody>().velocity;
        Assert.NotEqual(Vector3.zero, pushed);
        robot.Explode();
        Assert.Equal(pushed, near.GetComponent<Rigidbody>().velocity);
        Assert.True(far.GetComponent<VehicleControl>().enabled);
        Assert.Equal(Vector3.zero, far.GetComponent<Rigidbody>().velocity);
    }
}
