/*
 * Groups barcode, department, product and user lists into one object.
 */
using System.Collections.Generic;
using Daldetro.Bsos.Contracts;

namespace Daldetro.Bsos.Api.Client
{
    public class BsosData
    {
        /// <summary>
        /// This constructor is private, so outside code builds instances through the four-list
        /// constructor, which stores the lists as passed, with no null checks.
        /// </summary>
        private BsosData()
        {
        }

        public BsosData(
            List<Barcode> barcodes,
            List<Department> departments,
            List<Product> products,
            List<User> users)
        {
            Barcodes = barcodes;
            Departments = departments;
            Products = products;
            Users = users;
        }

        public List<Barcode> Barcodes { get; set; }
        public List<Department> Departments { get; set; }
        public List<Product> Products { get; set; }
        public List<User> Users { get; set; }
    }
}
