<?xml version="1.0" encoding="utf-8"?>
<!-- Renders a grid file written by the library as an HTML table: one row for each record
     (each child of the root that has child elements), one column for each field. Deploy it
     beside the grid files, which link it with a relative href. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" />
  <xsl:template match="/*">
    <xsl:variable name="records" select="*[*]" />
    <html>
      <body>
        <table border="1">
          <tr>
            <xsl:for-each select="$records[1]/*">
              <th><xsl:value-of select="name()" /></th>
            </xsl:for-each>
          </tr>
          <xsl:for-each select="$records">
            <tr>
              <xsl:for-each select="*">
                <td><xsl:value-of select="." /></td>
              </xsl:for-each>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
